/*
 * Input-less Number node whose Begin declares no inputs and whose evaluation always outputs 10.
 */
using UnityEngine;

public class TenImpl : NodeImpl
{

	public override void Begin()
	{
		scriptNode = new TenNode();

		ConnectorTypes[] types = null;
		ConnectorTypes resultType = ConnectorTypes.Number;

		Init(null, types, resultType);
	}

}

public class TenNode : Script.Node
{

	public TenNode()
	{
		name = "ten";
	}

	protected override object Impl()
	{
		result = 10f;
		
		return 0;
	}

}
