/*
 * Input-less Number node that outputs Time.time, the seconds since the game started, each time it
 * is evaluated.
 */
using UnityEngine;

public class TimeImpl : NodeImpl
{

	public override void Begin()
	{
		scriptNode = new TimeNode();
		
		ConnectorTypes[] types = null;
		ConnectorTypes resultType = ConnectorTypes.Number;
		
		Init(null, types, resultType);
	}

}

public class TimeNode : Script.Node
{

	public TimeNode()
	{
		name = "time";
	}

	protected override object Impl()
	{
		result = Time.time;
		
		return 0;
	}

}
