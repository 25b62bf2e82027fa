/*
 * Outputs, with no inputs, twice Unity's frame count as a float. On frame 10 the value is 20, and
 * it rises by two per frame no matter how often the node is evaluated.
 */
using UnityEngine;
using Script;
public class CounterImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new CounterNode();

        string[] inputNames = null;
        ConnectorTypes[] inputConnectors = null;
        ConnectorTypes outputConnector = ConnectorTypes.Number;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class CounterNode : Node
{
    public CounterNode()
    {
        name = "counter";
    }

    protected override object Impl()
    {
        result = (float)(Time.frameCount * 2);

        return 0;
    }
}
