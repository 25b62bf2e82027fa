/*
 * Node with one Object input whose Bool output is that object's activeSelf flag.
 */
using UnityEngine;
public class ObjectExistsImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ObjectExistsNode();
        string[] names = new string[]{ "Object" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Object };
        ConnectorTypes result = ConnectorTypes.Bool;
        Init(names, types, result);
    }
}
public class ObjectExistsNode : Script.Node
{
    public ObjectExistsNode() { name = "objectexists"; }
    protected override object Impl()
    {
        Transform obj = GetArg(0, (Transform)null);
        // A null Transform gives false. activeSelf reflects only the object's own flag, so an
        // object under an inactive parent still counts as existing.
        result = obj != null ? obj.gameObject.activeSelf : false;
        return 0;
    }
}
