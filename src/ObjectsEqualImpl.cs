/*
 * Node with two Object inputs, A and B, whose Bool output is true when both refer to the same
 * Transform.
 */
using UnityEngine;
public class ObjectsEqualImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ObjectsEqualNode();
        string[] names = new string[]{ "A", "B" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Object, ConnectorTypes.Object };
        ConnectorTypes result = ConnectorTypes.Bool;
        Init(names, types, result);
    }
}
public class ObjectsEqualNode : Script.Node
{
    public ObjectsEqualNode() { name = "objectsequal"; }
    protected override object Impl()
    {
        Transform a = GetArg(0, (Transform)null);
        Transform b = GetArg(1, (Transform)null);
        // Both inputs must be non-null before they are compared, so two null inputs give false
        // rather than true.
        result = a != null && b != null ? a == b : false;
        return 0;
    }
}
