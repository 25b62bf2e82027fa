/*
 * Number node that outputs input A minus input B, so 5 and 2 give 3; Begin declares two Number
 * inputs and a Number result.
 */
using UnityEngine;

public class SubtractImpl : NodeImpl
{
	
	public override void Begin()
	{
		scriptNode = new SubtractNode();

		string[] names = new string[] { "A", "B" };
		ConnectorTypes[] types = new ConnectorTypes[] { ConnectorTypes.Number, ConnectorTypes.Number };

		ConnectorTypes resultType = ConnectorTypes.Number;
		
		Init(names, types, resultType);
	}
	
}

public class SubtractNode : Script.Node
{

	public SubtractNode()
	{
		name = "subtract";
	}

	protected override object Impl()
	{
		float a = GetArg<float>(0);
		float b = GetArg<float>(1);

		result = a - b;
		
		return 0;
	}

}
