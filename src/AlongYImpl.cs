/*
 * Turns a number into a vector along the world Y axis. AlongYNode multiplies Vector3.up by the
 * single Number input, Amount, so Amount 3 gives (0, 3, 0).
 */
using UnityEngine;
using Script;
public class AlongYImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new AlongYNode();

        string[] inputNames = new string[] { "Amount" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Number };
        ConnectorTypes outputConnector = ConnectorTypes.Vector;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class AlongYNode : Node
{
    public AlongYNode()
    {
        name = "alongy";
    }

    protected override object Impl()
    {
        result = Vector3.up * GetArg<float>(0);
        return 0;
    }
}
