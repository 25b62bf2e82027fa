/*
 * Node with Apply, Object and Scale inputs that, when Apply is true, sets a Programmable-tagged
 * object's TargetScale relative to its InitialScale. It passes the object through as its output.
 * Any other object, including the player, is left unchanged.
 */
using UnityEngine;
public class ScaleObjectImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ScaleObjectNode();
        string[] names = new string[]{ "Apply", "Object", "Scale" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Bool, ConnectorTypes.Object, ConnectorTypes.Vector };
        ConnectorTypes result = ConnectorTypes.Object;
        Init(names, types, result);
    }
}
public class ScaleObjectNode : Script.Node
{
    public ScaleObjectNode() { name = "scaleobject"; }
    protected override object Impl()
    {
        bool      apply = GetArg(0, false);
        Transform obj   = GetArg(1, (Transform)null);
        if (obj != null && apply) {
            if (obj.gameObject.tag == "Programmable") {
                ProgrammableValues values = obj.GetComponent<ProgrammableValues>();
                // The input is an offset; for example, InitialScale (1,1,1) plus (2,0,0) targets
                // (3,1,1), and a missing input restores InitialScale.
                values.TargetScale = values.InitialScale + GetArg(2, Vector3.zero);
            }
        }
        result = obj;
        return 0;
    }
}
