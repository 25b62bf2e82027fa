/*
 * Input-less Bool node that always outputs true; Begin declares no inputs and a Bool result.
 */
using UnityEngine;

public class TrueImpl : NodeImpl
{

	public override void Begin()
	{
		scriptNode = new TrueNode();

		ConnectorTypes[] types = null;
		ConnectorTypes resultType = ConnectorTypes.Bool;

		Init(null, types, resultType);
	}

}

public class TrueNode : Script.Node
{

	public TrueNode()
	{
		name = "true";
	}

	protected override object Impl()
	{
		result = true;
		
		return 0;
	}

}
