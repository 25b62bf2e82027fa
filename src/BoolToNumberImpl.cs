/*
 * Converts the single Bool input, Value, to a Number output: true becomes 1 and false becomes 0.
 * For example, two true values converted and fed through an Add node give 2.
 */
using UnityEngine;
using Script;
public class BoolToNumberImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new BoolToNumberNode();

        string[] inputNames = new string[] { "Value" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Bool };

        ConnectorTypes outputConnector = ConnectorTypes.Number;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class BoolToNumberNode : Node
{
    public BoolToNumberNode()
    {
        name = "booltonumber";
    }

    protected override object Impl()
    {
        result = GetArg<bool>(0) ? 1f : 0f;
        return 0;
    }
}
