/*
 * Input-less Number node that always outputs 2; Begin declares no inputs and a Number result.
 */
using UnityEngine;

public class TwoImpl : NodeImpl
{

	public override void Begin()
	{
		scriptNode = new TwoNode();

		ConnectorTypes[] types = null;
		ConnectorTypes resultType = ConnectorTypes.Number;

		Init(null, types, resultType);
	}

}

public class TwoNode : Script.Node
{

	public TwoNode()
	{
		name = "two";
	}

	protected override object Impl()
	{
		result = 2f;
		
		return 0;
	}

}
