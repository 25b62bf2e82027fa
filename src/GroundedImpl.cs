/*
 * Input-free node whose Bool output reports whether the player is grounded. It finds the scene
 * object named Player on each evaluation.
 */
using UnityEngine;
public class GroundedImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new GroundedNode();
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Bool;
        Init(null, connectors, result);
    }
}
public class GroundedNode : Script.Node
{
    public GroundedNode() { name = "grounded"; }
    protected override object Impl()
    {
        // Starting from false keeps the output from being stale when no Player object exists.
        result = false;
        GameObject player = GameObject.Find("Player");
        if (player != null)
            result = player.GetComponent<PlayerMovement>().isGrounded();
        return 0;
    }
}
