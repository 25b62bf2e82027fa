/*
 * Vector node with Vector and Scalar inputs that multiplies every component of the vector by the
 * scalar.
 */
using UnityEngine;
public class ScalarMultiplyImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ScalarMultiplyNode();
        string[] names = new string[]{ "Vector", "Scalar" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Vector, ConnectorTypes.Number };
        ConnectorTypes result = ConnectorTypes.Vector;
        Init(names, types, result);
    }
}
public class ScalarMultiplyNode : Script.Node
{
    public ScalarMultiplyNode() { name = "scalarmultiply"; }
    protected override object Impl()
    {
        Vector3 vector  = GetArg(0, Vector3.zero);
        float   scalar  = GetArg(1, 0.0f);
        // Scaling by a uniform vector equals plain scalar multiplication; for example, (1,2,3)
        // with Scalar 2 gives (2,4,6), and a missing Scalar gives zero.
        result = Vector3.Scale(vector, Vector3.one * scalar);
        return 0;
    }
}
