/*
 * Outputs a Bool that flips every half second. The node takes the fractional part of Time.time and
 * returns true when it is above 0.5, so 3.7 s gives true and 3.2 s gives false.
 */
using UnityEngine;
using Script;
public class ClockImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ClockNode();

        string[] inputNames = null;
        ConnectorTypes[] inputConnectors = null;
        ConnectorTypes outputConnector = ConnectorTypes.Bool;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class ClockNode : Node
{
    public ClockNode()
    {
        name = "clock";
    }

    protected override object Impl()
    {
        float time = Time.time;
        float frac = time - Mathf.Floor(time);
        result = frac > 0.5f;

        return 0;
    }
}
