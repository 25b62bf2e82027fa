/*
 * Number node that outputs the z component of its single Vector input, so (7, 1, 2) gives 2.
 */
using UnityEngine;

public class ZImpl : NodeImpl
{

	public override void Begin()
	{
		scriptNode = new ZNode();

		string[] names = new string[] { "Vector" };
		ConnectorTypes[] types = new ConnectorTypes[] { ConnectorTypes.Vector };

		ConnectorTypes resultType = ConnectorTypes.Number;

		Init(names, types, resultType);
	}

}

public class ZNode : Script.Node
{

	public ZNode()
	{
		name = "z";
	}

	protected override object Impl()
	{
		result = GetArg<Vector3>(0).z;
		
		return 0;
	}

}
