/*
 * Input-less Number node that always outputs 0; Begin declares no inputs and a Number result.
 */
using UnityEngine;

public class ZeroImpl : NodeImpl
{

	public override void Begin()
	{
		scriptNode = new ZeroNode();

		ConnectorTypes[] types = null;
		ConnectorTypes resultType = ConnectorTypes.Number;

		Init(null, types, resultType);
	}

}

public class ZeroNode : Script.Node
{

	public ZeroNode()
	{
		name = "zero";
	}

	protected override object Impl()
	{
		result = 0f;
		
		return 0;
	}

}
