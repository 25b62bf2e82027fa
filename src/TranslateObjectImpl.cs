/*
 * Node that, when Apply is true and the object is tagged Programmable, sets its target position to
 * its initial position plus Translation. It outputs the object either way.
 */
using UnityEngine;

public class TranslateObjectImpl : NodeImpl
{
	
	public override void Begin()
	{
		scriptNode = new TranslateObjectNode();

		string[] names = new string[] { "Apply", "Object", "Translation" };
		ConnectorTypes[] types = new ConnectorTypes[] { ConnectorTypes.Bool, ConnectorTypes.Object, ConnectorTypes.Vector };

		ConnectorTypes resultType = ConnectorTypes.Object;
		
		Init(names, types, resultType);
	}
	
}

public class TranslateObjectNode : Script.Node
{

	public TranslateObjectNode()
	{
		name = "translateobject";
	}

	protected override object Impl()
	{
		bool apply = GetArg<bool>(0);
		Transform target = GetArg<Transform>(1);
		
		if(target != null && apply) {
			if(target.gameObject.tag == "Programmable") {
				ProgrammableValues values = target.GetComponent<ProgrammableValues>();

				Vector3 offset = GetArg<Vector3>(2).MakeValid(100000f);
				
				// The offset length is capped at 100000, so (200000, 0, 0) becomes (100000, 0, 0).
				offset = Vector3.ClampMagnitude(offset, 100000f);


				values.TargetPosition = values.InitialPosition + offset;
			}
		}
		result = target;
		
		return 0;
	}

	
}
