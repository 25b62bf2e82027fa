/*
 * Input-less Number node whose output swings between 0 and 1 over time: 0.5 at time 0 and 1 at
 * about 1.57 seconds.
 */
using UnityEngine;

public class WaveImpl : NodeImpl
{
	
	public override void Begin()
	{
		scriptNode = new WaveNode();

		ConnectorTypes[] types = null;
		ConnectorTypes resultType = ConnectorTypes.Number;
		
		Init(null, types, resultType);
	}
	
}

public class WaveNode : Script.Node
{

	public WaveNode()
	{
		name = "wave";
	}

	protected override object Impl()
	{
		result = (Mathf.Sin(Time.time) + 1f) * 0.5f;
		
		return 0;
	}

}
