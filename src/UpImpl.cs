/*
 * Input-less Vector node that outputs the up vector of the main object properties held by its
 * factory context.
 */
using UnityEngine;

public class UpImpl : NodeImpl
{

	public override void Begin()
	{
		// Set before any evaluation, since evaluation reads it.
		scriptNode = new UpNode();
		(scriptNode as UpNode).factory = Factory;

		ConnectorTypes[] types = null;
		ConnectorTypes resultType = ConnectorTypes.Vector;

		Init(null, types, resultType);
	}

}

public class UpNode : Script.Node
{

	public NodeContext factory;

	public UpNode()
	{
		name = "up";
	}

	protected override object Impl()
	{
		result = factory.MainObjectProperties.up;
		
		return 0;
	}

}
