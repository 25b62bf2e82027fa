/*
 * Input-free node whose Bool output reports whether the player is moving. It finds the scene
 * object named Player on each evaluation.
 */
using UnityEngine;
public class MovingImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new MovingNode();
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Bool;
        Init(null, connectors, result);
    }
}
public class MovingNode : Script.Node
{
    public MovingNode() { name = "moving"; }
    protected override object Impl()
    {
        // Starting from false keeps the output from being stale when no Player object exists.
        result = false;
        GameObject player = GameObject.Find("Player");
        if (player != null)
            result = player.GetComponent<PlayerMovement>().isMoving();
        return 0;
    }
}
