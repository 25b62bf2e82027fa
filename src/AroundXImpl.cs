/*
 * Turns a number into a vector on the world X axis. AroundXNode multiplies Vector3.right by the
 * single Number input, Amount, so Amount 90 gives (90, 0, 0), the same vector AlongXNode produces.
 */
using UnityEngine;
using Script;
public class AroundXImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new AroundXNode();

        string[] inputNames = new string[] { "Amount" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Number };
        ConnectorTypes outputConnector = ConnectorTypes.Vector;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class AroundXNode : Node
{
    public AroundXNode()
    {
        name = "aroundx";
    }

    protected override object Impl()
    {
        result = Vector3.right * GetArg<float>(0);
        return 0;
    }
}
