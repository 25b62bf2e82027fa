/*
 * Turns a number into a vector on the world Y axis. AroundYNode multiplies Vector3.up by the
 * single Number input, Amount, so Amount 90 gives (0, 90, 0), the same vector AlongYNode produces.
 */
using UnityEngine;
using Script;
public class AroundYImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new AroundYNode();

        string[] inputNames = new string[] { "Amount" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Number };
        ConnectorTypes outputConnector = ConnectorTypes.Vector;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class AroundYNode : Node
{
    public AroundYNode()
    {
        name = "aroundy";
    }

    protected override object Impl()
    {
        result = Vector3.up * GetArg<float>(0);
        return 0;
    }
}
