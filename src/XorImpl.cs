/*
 * Bool node that outputs true when exactly one of A and B is true: true and false give true, and
 * true and true give false.
 */
using UnityEngine;

public class XorImpl : NodeImpl
{

	public override void Begin()
	{
		scriptNode = new XorNode();

		string[] names = new string[] { "A", "B" };
		ConnectorTypes[] types = new ConnectorTypes[] { ConnectorTypes.Bool, ConnectorTypes.Bool };

		ConnectorTypes resultType = ConnectorTypes.Bool;

		Init(names, types, resultType);
	}

}

public class XorNode : Script.Node
{

	public XorNode()
	{
		name = "xor";
	}

	protected override object Impl()
	{
		result = GetArg<bool>(0) ^ GetArg<bool>(1);
		
		return 0;
	}

}
