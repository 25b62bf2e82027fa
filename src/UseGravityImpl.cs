/*
 * Node that sets the object's UseGravity to the Use input and outputs the object.
 */
using UnityEngine;

public class UseGravityImpl : NodeImpl
{
	
	public override void Begin()
	{
		scriptNode = new UseGravityNode();

		string[] names = new string[] { "Use", "Object" };
		ConnectorTypes[] types = new ConnectorTypes[] { ConnectorTypes.Bool, ConnectorTypes.Object };

		ConnectorTypes resultType = ConnectorTypes.Object;
		
		Init(names, types, resultType);
	}
	
}

public class UseGravityNode : Script.Node
{
	
	public UseGravityNode()
	{
		name = "usegravity";
	}
	
	protected override object Impl()
	{
		
		Transform target = GetArg<Transform>(1);
		
		if(target != null) {
			// Unlike the other object nodes there is no tag check, so any object carrying
			// ProgrammableValues is changed.
			ProgrammableValues values = target.GetComponent<ProgrammableValues>();
			if(values != null) {
				values.UseGravity = GetArg<bool>(0);
			}
		}
		
		result = target;
		
		return 0;
	}
	
}
