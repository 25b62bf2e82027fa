/*
 * Vector node with Vector and Scalar inputs that subtracts the scalar from every component of the
 * vector.
 */
using UnityEngine;
public class ScalarSubtractImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ScalarSubtractNode();
        string[] names = new string[]{ "Vector", "Scalar" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Vector, ConnectorTypes.Number };
        ConnectorTypes result = ConnectorTypes.Vector;
        Init(names, types, result);
    }
}
public class ScalarSubtractNode : Script.Node
{
    public ScalarSubtractNode() { name = "scalarsubtract"; }
    protected override object Impl()
    {
        Vector3 vector  = GetArg(0, Vector3.zero);
        float   scalar  = GetArg(1, 0.0f);
        // Vector3.one times the scalar spreads it across all axes; for example, (5,5,5) with
        // Scalar 2 gives (3,3,3).
        result = vector - Vector3.one * scalar;
        return 0;
    }
}
