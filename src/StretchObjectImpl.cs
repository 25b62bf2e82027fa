/*
 * Node that, when Apply is true and the object is tagged Programmable, sets its target scale to
 * its initial scale times Scale. It outputs the object either way.
 */
using UnityEngine;

public class StretchObjectImpl : NodeImpl
{

	public override void Begin()
	{
		scriptNode = new StretchObjectNode();

		string[] names = new string[] { "Apply", "Object", "Scale" };
		ConnectorTypes[] types = new ConnectorTypes[] { ConnectorTypes.Bool, ConnectorTypes.Object, ConnectorTypes.Number };
		
		ConnectorTypes resultType = ConnectorTypes.Object;

		Init(names, types, resultType);
	}

}

public class StretchObjectNode : Script.Node
{

	public StretchObjectNode()
	{
		name = "stretchobject";
	}

	protected override object Impl()
	{
		bool apply = GetArg<bool>(0);
		Transform target = GetArg<Transform>(1);

		if(apply && target != null)
		{
			if(target.gameObject.tag == "Programmable") {
				ProgrammableValues values = target.GetComponent<ProgrammableValues>();
				
				// 1 is the fallback passed to GetArg; a scale of 2 doubles the initial scale.
				float val = GetArg<float>(2, 1.0f);

				
				values.TargetScale = values.InitialScale * val;
			}

		}
		result = target;
		
		return 0;
	}

}
