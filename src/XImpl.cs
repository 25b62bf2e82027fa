/*
 * Number node that outputs the x component of its single Vector input, so (7, 1, 2) gives 7.
 */
using UnityEngine;

public class XImpl : NodeImpl
{

	public override void Begin()
	{
		scriptNode = new XNode();

		string[] names = new string[] { "Vector" };
		ConnectorTypes[] types = new ConnectorTypes[] { ConnectorTypes.Vector };

		ConnectorTypes resultType = ConnectorTypes.Number;

		Init(names, types, resultType);
	}

}

public class XNode : Script.Node
{

	public XNode()
	{
		name = "x";
	}

	protected override object Impl()
	{
		result = GetArg<Vector3>(0).x;
		
		return 0;
	}

}
