/*
 * Adds two numbers in a script graph. AddImpl declares two Number inputs, A and B, and a Number
 * output. AddNode reads both inputs as floats and stores their sum as the result.
 */
using UnityEngine;
using Script;

public class AddImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new AddNode();

        string[] inputNames = new string[] { "A", "B" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Number, ConnectorTypes.Number };
        ConnectorTypes outputConnector = ConnectorTypes.Number;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class AddNode : Node
{
    public AddNode()
    {
        name = "add";
    }

    protected override object Impl()
    {
        float a = GetArg<float>(0);
        float b = GetArg<float>(1);

        result = a + b;
        return 0;
    }
}
