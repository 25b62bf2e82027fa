/*
 * Vector node that multiplies A and B component by component, so (2, 3, 4) and (1, 0, 2) give (2,
 * 0, 8). Unit vectors are the fallbacks passed to GetArg.
 */
using UnityEngine;

public class VectorMultiplyImpl : NodeImpl
{

	public override void Begin()
	{
		scriptNode = new VectorMultipleNode();

		string[] names = new string[] { "A", "B" };
		ConnectorTypes[] types = new ConnectorTypes[] { ConnectorTypes.Vector, ConnectorTypes.Vector };

		ConnectorTypes resultType = ConnectorTypes.Vector;

		Init(names, types, resultType);
	}

}

public class VectorMultipleNode : Script.Node
{

	public VectorMultipleNode()
	{
		name = "vectormultiply";
	}

	protected override object Impl()
	{
		Vector3 vector1 = GetArg<Vector3>(0, Vector3.one);
		Vector3 vector2 = GetArg<Vector3>(1, Vector3.one);
		result = Vector3.Scale(vector1, vector2);
		
		return 0;
	}

}
