// Stand-in for the Oculus Rift SDK: OVRCamera. Written from the game's callers; there is no headset.
using UnityEngine;

public class OVRCamera : MonoBehaviour
{
	// The orientation of the view in the world. With no headset the head is at rest, so it is the
	// orientation of the view that the rig follows: the main camera's.
	public static Quaternion Orientation
	{
		get
		{
			Camera view = Camera.main;
			return view != null ? view.transform.rotation : Quaternion.identity;
		}
	}
}
