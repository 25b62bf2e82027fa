/*
 * Selects between two numbers: the node outputs True when the Bool input Condition is true, and
 * False otherwise. The conditional operator reads only the chosen branch. For example, Condition
 * true with inputs 4 and 9 gives 4.
 */
using UnityEngine;
using Script;
public class ConditionalImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ConditionalNode();

        string[] inputNames = new string[] { "Condition", "True", "False" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Bool, ConnectorTypes.Number, ConnectorTypes.Number };
        ConnectorTypes outputConnector = ConnectorTypes.Number;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class ConditionalNode : Node
{
    public ConditionalNode()
    {
        name = "conditional";
    }

    protected override object Impl()
    {
        result = GetArg<bool>(0) ? GetArg<float>(1) : GetArg<float>(2);
        return 0;
    }
}
