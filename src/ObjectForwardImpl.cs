/*
 * Node with one Object input whose Vector output is the object's world-space forward unit vector.
 */
using UnityEngine;
public class ObjectForwardImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ObjectForwardNode();
        string[] names = new string[]{ "Object" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Object };
        ConnectorTypes result = ConnectorTypes.Vector;
        Init(names, types, result);
    }
}
public class ObjectForwardNode : Script.Node
{
    public ObjectForwardNode() { name = "objectforward"; }
    protected override object Impl()
    {
        Transform obj = GetArg(0, (Transform)null);
        // A null object yields Vector3.zero rather than throwing, so downstream vector math still
        // receives a value.
        result = obj != null ? obj.forward : Vector3.zero;
        return 0;
    }
}
