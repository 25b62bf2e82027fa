/*
 * Vector node that outputs the component-wise sum of A and B, so (1, 2, 3) and (4, 5, 6) give (5,
 * 7, 9).
 */
using UnityEngine;

public class VectorAddImpl : NodeImpl
{
	
	public override void Begin()
	{
		scriptNode = new VectorAddNode();

		string[] names = new string[] { "A", "B" };
		ConnectorTypes[] types = new ConnectorTypes[] { ConnectorTypes.Vector, ConnectorTypes.Vector };
		
		ConnectorTypes resultType = ConnectorTypes.Vector;
		
		Init(names, types, resultType);
	}
	
}

public class VectorAddNode : Script.Node
{
	
	public VectorAddNode()
	{
		name = "vectoradd";
	}
	
	protected override object Impl()
	{
		Vector3 a = GetArg<Vector3>(0);
		Vector3 b = GetArg<Vector3>(1);
		
		result = a + b;
		
		return 0;
	}
	
}
