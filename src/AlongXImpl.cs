/*
 * Turns a number into a vector along the world X axis. AlongXNode multiplies Vector3.right by the
 * single Number input, Amount, so Amount 3 gives (3, 0, 0).
 */
using UnityEngine;
using Script;
public class AlongXImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new AlongXNode();

        string[] inputNames = new string[] { "Amount" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Number };
        ConnectorTypes outputConnector = ConnectorTypes.Vector;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class AlongXNode : Node
{
    public AlongXNode()
    {
        name = "alongx";
    }

    protected override object Impl()
    {
        result = Vector3.right * GetArg<float>(0);
        return 0;
    }
}
