/*
 * Computes the logical AND of two Bool inputs, A and B, as a Bool output. Because &&
 * short-circuits, B is not read when A is false.
 */
using UnityEngine;
using Script;

public class AndImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new AndNode();

        string[] inputNames = new string[] { "A", "B" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Bool, ConnectorTypes.Bool };

        ConnectorTypes outputConnector = ConnectorTypes.Bool;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class AndNode : Node
{
    public AndNode()
    {
        name = "and";
    }

    protected override object Impl()
    {
        result = (GetArg<bool>(0) && GetArg<bool>(1));
        return 0;
    }
}
