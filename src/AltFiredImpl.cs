/*
 * Outputs a Bool saying whether the player's gun was alt-fired. On every evaluation the node looks
 * up the object named Player and asks the gun of its PlayerController. The result is false when no
 * such object exists.
 */
using UnityEngine;
using Script;

public class AltFiredImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new AltFiredNode();

        string[] inputNames = null;
        ConnectorTypes[] inputConnectors = null;
        ConnectorTypes outputConnector = ConnectorTypes.Bool;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class AltFiredNode : Node
{
    public AltFiredNode()
    {
        name = "fired";
    }

    protected override object Impl()
    {
        result = false;
        GameObject go = GameObject.Find("Player");
        if (go != null)
        {
            result = go.GetComponent<PlayerController>().GetGun().WasAltFired();
        }
        return 0;
    }
}
