// Stand-in for the Unity engine: a rigidbody moved by Physics.Step (no rotation). Written from the game's callers.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;

		Vector3 acceleration, velocityChange;
		// The velocity of this step before contacts changed it (zero when kinematic).
		internal Vector3 stepVelocity;

		// Forces are gathered and applied at the next physics step.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force)
				acceleration += force / mass;
			else if (mode == ForceMode.Acceleration)
				acceleration += force;
			else if (mode == ForceMode.Impulse)
				velocityChange += force / mass;
			else
				velocityChange += force;
		}

		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				velocity += velocityChange + (useGravity ? acceleration + Physics.gravity : acceleration) * dt;
				transform.position += velocity * dt;
			}
			acceleration = velocityChange = Vector3.zero;
			stepVelocity = isKinematic ? Vector3.zero : velocity;
		}
	}
}
