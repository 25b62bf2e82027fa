/// <summary>
/// Node with one Object input whose Bool output is the Has flag of that object's OnCollisionInfo
/// component, so scripts can test whether a collision was recorded.
/// </summary>
public class HasCollisionImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new HasCollisionNode();
        string[] names = new string[]{ "Object" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Object };
        ConnectorTypes result = ConnectorTypes.Bool;
        Init(names, types, result);
    }
}
public class HasCollisionNode : Script.Node
{
    public HasCollisionNode() { name = "hascollision"; }
    protected override object Impl()
    {
        UnityEngine.Transform obj = GetArg(0, (UnityEngine.Transform)null);
        // A null object, or one without an OnCollisionInfo component, yields false instead of
        // throwing.
        OnCollisionInfo collision = obj != null ? obj.GetComponent<OnCollisionInfo>() : null;
        result = collision != null ? collision.Has : false;
        return 0;
    }
}
