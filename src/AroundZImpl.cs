/*
 * Turns a number into a vector on the world Z axis. AroundZNode multiplies Vector3.forward by the
 * single Number input, Amount, so Amount 90 gives (0, 0, 90), the same vector AlongZNode produces.
 */
using UnityEngine;
using Script;
public class AroundZImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new AroundZNode();

        string[] inputNames = new string[] { "Amount" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Number };
        ConnectorTypes outputConnector = ConnectorTypes.Vector;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class AroundZNode : Node
{
    public AroundZNode()
    {
        name = "aroundz";
    }

    protected override object Impl()
    {
        result = Vector3.forward * GetArg<float>(0);
        return 0;
    }
}
