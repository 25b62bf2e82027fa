/*
 * Vector node that outputs A minus B component by component, so (5, 5, 5) minus (1, 2, 3) gives
 * (4, 3, 2).
 */
using UnityEngine;

public class VectorSubtractImpl : NodeImpl
{

	public override void Begin()
	{
		scriptNode = new VectorSubtractNode();

		string[] names = new string[] { "A", "B" };
		ConnectorTypes[] types = new ConnectorTypes[] { ConnectorTypes.Vector, ConnectorTypes.Vector };

		ConnectorTypes resultType = ConnectorTypes.Vector;

		Init(names, types, resultType);
	}

}

public class VectorSubtractNode : Script.Node
{

	public VectorSubtractNode()
	{
		name = "vectorsubtract";
	}

	protected override object Impl()
	{
		Vector3 a = GetArg<Vector3>(0);
		Vector3 b = GetArg<Vector3>(1);
		
		result = a - b;
		
		return 0;
	}

}
