/*
 * Input-free node whose Bool output reports whether the player's gun was fired. It finds the scene
 * object named Player on each evaluation.
 */
using UnityEngine;
public class FiredImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new FiredNode();
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Bool;
        Init(null, connectors, result);
    }
}
public class FiredNode : Script.Node
{
    public FiredNode() { name = "fired"; }
    protected override object Impl()
    {
        // Starting from false keeps the output from being stale when no Player object exists.
        result = false;
        GameObject player = GameObject.Find("Player");
        if (player != null)
            result = player.GetComponent<PlayerController>().GetGun().WasFired();
        return 0;
    }
}
