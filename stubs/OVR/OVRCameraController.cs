// Stand-in for the Oculus Rift SDK: OVRCameraController. Written from the game's callers; there is no headset.
using UnityEngine;

public class OVRCameraController : MonoBehaviour
{
	public Transform FollowOrientation;
}
