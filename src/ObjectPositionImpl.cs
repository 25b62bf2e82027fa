/*
 * Node with one Object input whose Vector output is the object's world-space position.
 */
using UnityEngine;
public class ObjectPositionImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ObjectPositionNode();
        string[] names = new string[]{ "Object" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Object };
        ConnectorTypes result = ConnectorTypes.Vector;
        Init(names, types, result);
    }
}
public class ObjectPositionNode : Script.Node
{
    public ObjectPositionNode() { name = "objectposition"; }
    protected override object Impl()
    {
        Transform obj = GetArg(0, (Transform)null);
        // A null object yields Vector3.zero rather than throwing, which is indistinguishable from
        // an object at the world origin.
        result = obj != null ? obj.position : Vector3.zero;
        return 0;
    }
}
