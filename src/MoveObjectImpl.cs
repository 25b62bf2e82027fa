/*
 * Node with Apply, Object and Position inputs that moves an object when Apply is true and passes
 * the object through as its output. The object named Player is moved directly. A
 * Programmable-tagged object instead gets the position stored as its
 * ProgrammableValues.TargetPosition, and other objects are left alone.
 */
using UnityEngine;
public class MoveObjectImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new MoveObjectNode();
        string[] names = new string[]{ "Apply", "Object", "Position" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Bool, ConnectorTypes.Object, ConnectorTypes.Vector };
        ConnectorTypes result = ConnectorTypes.Object;
        Init(names, types, result);
    }
}
public class MoveObjectNode : Script.Node
{
    public MoveObjectNode() { name = "moveobject"; }
    protected override object Impl()
    {
        bool      apply = GetArg(0, false);
        Transform obj   = GetArg(1, (Transform)null);
        if (obj != null && apply) {
            if (obj.name == "Player") {
                // The fallback is the current position, so a missing Position leaves the player
                // where it is.
                obj.position = GetArg(2, obj.position);
            } else if (obj.gameObject.tag == "Programmable") {
                obj.GetComponent<ProgrammableValues>().TargetPosition = GetArg(2, obj.position);
            }
        }
        result = obj;
        return 0;
    }
}
