// Stand-in for the Unity engine: what OnCollisionEnter/Stay/Exit receive. Written from the game's callers.
namespace UnityEngine
{
	public class Collision
	{
		// The other collider, its body, and the other's velocity minus the receiver's.
		public Collider collider { get; private set; }
		public Rigidbody rigidbody { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
		public ContactPoint[] contacts { get; private set; }

		public Transform transform { get { return collider.transform; } }

		internal Collision(Collider collider, Rigidbody rigidbody, Vector3 relativeVelocity, params ContactPoint[] contacts)
		{
			this.collider = collider;
			this.rigidbody = rigidbody;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}
	}

	public struct ContactPoint
	{
		// normal points toward the object that receives the message.
		public Vector3 normal { get; private set; }

		internal ContactPoint(Vector3 normal)
		{
			this.normal = normal;
		}
	}
}
