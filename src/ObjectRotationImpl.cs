/*
 * Node with one Object input whose Vector output is the object's world-space rotation as Euler
 * angles in degrees.
 */
using UnityEngine;
public class ObjectRotationImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ObjectRotationNode();
        string[] names = new string[]{ "Object" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Object };
        ConnectorTypes result = ConnectorTypes.Vector;
        Init(names, types, result);
    }
}
public class ObjectRotationNode : Script.Node
{
    public ObjectRotationNode() { name = "objectrotation"; }
    protected override object Impl()
    {
        Transform obj = GetArg(0, (Transform)null);
        // A null object yields Vector3.zero rather than throwing, which is indistinguishable from
        // an unrotated object.
        result = obj != null ? obj.eulerAngles : Vector3.zero;
        return 0;
    }
}
