/*
 * Node that sets a Programmable-tagged object's target trigger flag to the opposite of Use and
 * outputs the object, changed or not.
 */
using UnityEngine;

public class UseCollisionsImpl : NodeImpl
{

	public override void Begin()
	{
		scriptNode = new UseCollisionsNode();

		string[] names = new string[] { "Use", "Object" };
		ConnectorTypes[] types = new ConnectorTypes[] { ConnectorTypes.Bool, ConnectorTypes.Object };

		ConnectorTypes resultType = ConnectorTypes.Object;

		Init(names, types, resultType);
	}

}

public class UseCollisionsNode : Script.Node
{

	public UseCollisionsNode()
	{
		name = "usecollisions";
	}

	protected override object Impl()
	{

		Transform target = GetArg<Transform>(1);

		if(target != null)
		{
			if(target.gameObject.tag == "Programmable") {
				ProgrammableValues values = target.GetComponent<ProgrammableValues>();
				// A true Use makes the object non-trigger. If GetArg returns the fallback, the
				// double negation leaves TargetTrigger unchanged.
				values.TargetTrigger = !GetArg<bool>(0, !values.TargetTrigger);
			}
		}


		result = target;
		
		return 0;
	}

}
