/*
 * Node with Apply, Object and Rotation inputs that rotates an object when Apply is true and passes
 * the object through as its output. The object named Player gets the Euler angles directly. A
 * Programmable-tagged object gets a TargetRotation relative to its InitialRotation.
 */
using UnityEngine;
public class RotateObjectImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new RotateObjectNode();
        string[] names = new string[]{ "Apply", "Object", "Rotation" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Bool, ConnectorTypes.Object, ConnectorTypes.Vector };
        ConnectorTypes result = ConnectorTypes.Object;
        Init(names, types, result);
    }
}
public class RotateObjectNode : Script.Node
{
    public RotateObjectNode() { name = "rotateobject"; }
    protected override object Impl()
    {
        bool      apply = GetArg(0, false);
        Transform obj   = GetArg(1, (Transform)null);
        if (obj != null && apply) {
            if (obj.name == "Player") {
                obj.eulerAngles = GetArg(2, obj.eulerAngles);
            } else if (obj.gameObject.tag == "Programmable") {
                ProgrammableValues values = obj.GetComponent<ProgrammableValues>();
                // The input is an offset; for example, InitialRotation (0,90,0) plus (0,45,0)
                // targets (0,135,0), and a missing input restores InitialRotation.
                values.TargetRotation = values.InitialRotation + GetArg(2, Vector3.zero);
            }
        }
        result = obj;
        return 0;
    }
}
