/*
 * Node that places a hidden copy of the trigger prefab from its Position, Scale and Rotation
 * vectors and outputs that copy's transform. Each node owns one copy, created in Begin and
 * destroyed along with the node.
 */
using UnityEngine;

public class TriggerImpl : NodeImpl
{

	public Transform trigger;
	Transform instTrigger;

	public override void Begin()
	{
		scriptNode = new TriggerNode();

		string[] names = new string[] { "Position", "Scale", "Rotation" };
		ConnectorTypes[] types = new ConnectorTypes[] { ConnectorTypes.Vector, ConnectorTypes.Vector, ConnectorTypes.Vector };

		ConnectorTypes resultType = ConnectorTypes.Object;

		Init(names, types, resultType);

		instTrigger = Instantiate(trigger, Vector3.zero, Quaternion.identity) as Transform;
		instTrigger.gameObject.name = "Trigger";
		instTrigger.gameObject.SetActive(false);
		(scriptNode as TriggerNode).trigger = instTrigger;
	}

	void OnDestroy()
	{
		if(instTrigger != null)
		{
			Destroy(instTrigger.gameObject);
		}
	}
	
}

public class TriggerNode : Script.Node
{
	public Transform trigger;

	public TriggerNode()
	{
		name = "trigger";
	}

	protected override object Impl()
	{
		Vector3 position = GetArg<Vector3>(0, Vector3.zero);
		Vector3 scale = GetArg<Vector3>(1, Vector3.one);
		Vector3 rotation = GetArg<Vector3>(2, Vector3.zero);
		
		// The copy is switched on only while its transform is set and is then left inactive. The
		// GetArg fallbacks are the origin, unit scale and no rotation.
		trigger.gameObject.SetActive(true);
		trigger.position = position;
		trigger.localScale = scale;
		trigger.localEulerAngles = rotation;
		trigger.gameObject.SetActive(false);


		result = trigger;
		
		return 0;
	}

}
