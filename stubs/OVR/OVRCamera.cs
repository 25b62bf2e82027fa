// Stand-in for the Oculus Rift SDK: OVRCamera. Written from the game's callers; there is no headset.
using UnityEngine;

public class OVRCamera : MonoBehaviour
{
	// The headset's orientation; without a headset it never turns.
	public static Quaternion Orientation
	{
		get { return Quaternion.identity; }
	}
}
