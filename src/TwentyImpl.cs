/*
 * Input-less Number node that always outputs 20; Begin declares no inputs and a Number result.
 */
using UnityEngine;

public class TwentyImpl : NodeImpl
{

	public override void Begin()
	{
		scriptNode = new TwentyNode();

		ConnectorTypes[] types = null;
		ConnectorTypes resultType = ConnectorTypes.Number;

		Init(null, types, resultType);
	}

}

public class TwentyNode : Script.Node
{

	public TwentyNode()
	{
		name = "twenty";
	}

	protected override object Impl()
	{
		result = 20f;
		
		return 0;
	}

}
