/*
 * Vector node with Vector and Scalar inputs that adds the scalar to every component of the vector.
 */
using UnityEngine;
public class ScalarAddImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ScalarAddNode();
        string[] names = new string[]{ "Vector", "Scalar" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Vector, ConnectorTypes.Number };
        ConnectorTypes result = ConnectorTypes.Vector;
        Init(names, types, result);
    }
}
public class ScalarAddNode : Script.Node
{
    public ScalarAddNode() { name = "scalaradd"; }
    protected override object Impl()
    {
        Vector3 vector  = GetArg(0, Vector3.zero);
        float   scalar  = GetArg(1, 0.0f);
        // Vector3.one times the scalar spreads it across all axes; for example, (1,2,3) with
        // Scalar 2 gives (3,4,5).
        result = vector + Vector3.one * scalar;
        return 0;
    }
}
