/*
 * Turns a number into a vector along the world Z axis. AlongZNode multiplies Vector3.forward by
 * the single Number input, Amount, so Amount 3 gives (0, 0, 3).
 */
using UnityEngine;
using Script;
public class AlongZImpl : NodeImpl
{

    public override void Begin()
    {
        scriptNode = new AlongZNode();

        string[] inputNames = new string[] { "Amount" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Number };
        ConnectorTypes outputConnector = ConnectorTypes.Vector;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class AlongZNode : Node
{
    public AlongZNode()
    {
        name = "alongz";
    }

    protected override object Impl()
    {
        result = Vector3.forward * GetArg<float>(0);
        return 0;
    }
}
