/*
 * Vector node that builds a vector from its X, Y and Z number inputs, which Begin declares in that
 * order as parallel name and type entries.
 */
using UnityEngine;

public class VectorImpl : NodeImpl
{
	
	public override void Begin()
	{
		scriptNode = new VectorNode();

		string[] names = new string[] { "X", "Y", "Z" };
		ConnectorTypes[] types = new ConnectorTypes[] { ConnectorTypes.Number, ConnectorTypes.Number, ConnectorTypes.Number };

		ConnectorTypes resultType = ConnectorTypes.Vector;
		
		Init(names, types, resultType);
	}
	
}

public class VectorNode : Script.Node
{
	
	public VectorNode()
	{
		name = "vector";
	}
	
	protected override object Impl()
	{
		float x = GetArg<float>(0);
		float y = GetArg<float>(1);
		float z = GetArg<float>(2);
		
		result = new Vector3(x, y, z);
		
		return 0;
	}
	
}
