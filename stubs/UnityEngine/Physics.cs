// Stand-in for the Unity engine: plain box physics (raycasts, overlaps, bodies, contact messages). Written from the game's callers.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics
	{
		public const int AllLayers = -1;
		// Every layer but 2, "Ignore Raycast".
		public const int DefaultRaycastLayers = ~(1 << 2);
		// Non-trigger colliders this close count as touching.
		const float skin = 0.01f;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// The touching pairs of the last step.
		static Dictionary<(Collider, Collider), Contact> pairs = new Dictionary<(Collider, Collider), Contact>(new PairComparer());

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		// The nearest hit among enabled colliders on active objects, triggers included.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Host.Active<Collider>())
			{
				RaycastHit hit;
				if (InMask(c, layerMask) && c.Raycast(origin, direction, out hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Host.Active<Collider>())
				if (c.enabled && InMask(c, layerMask) && (c.GetBox().ClosestPoint(position) - position).magnitude <= radius)
					found.Add(c);
			return found.ToArray();
		}

		// One physics step: move the bodies, push them out of solid colliders, then send the
		// trigger and collision messages.
		public static void Step(float dt)
		{
			List<Rigidbody> bodies = Host.Active<Rigidbody>();
			foreach (Rigidbody body in bodies)
				body.Integrate(dt);

			List<Collider> cols = Host.Active<Collider>().FindAll(c => c.enabled);
			Rigidbody[] owners = new Rigidbody[cols.Count];
			Box[] boxes = new Box[cols.Count];
			for (int i = 0; i < cols.Count; i++)
			{
				owners[i] = cols[i].attachedRigidbody;
				boxes[i] = cols[i].GetBox();
			}
			PushOut(cols, owners, boxes);
			SendContacts(cols, owners, boxes);
		}

		static bool InMask(Collider c, int layerMask)
		{
			return (layerMask & (1 << c.gameObject.layer)) != 0;
		}

		// Moves each body's solid colliders out of other objects' solid colliders along the axis
		// of least penetration and drops the velocity into each surface.
		static void PushOut(List<Collider> cols, Rigidbody[] owners, Box[] boxes)
		{
			for (int i = 0; i < cols.Count; i++)
			{
				Rigidbody body = owners[i];
				if (!Dynamic(body) || cols[i].isTrigger)
					continue;
				for (int j = 0; j < cols.Count; j++)
				{
					if (!Near(boxes[i], boxes[j], 0f) || owners[j] == body || cols[j].isTrigger || cols[j].gameObject == cols[i].gameObject)
						continue;
					Vector3 normal;
					float depth = Penetration(boxes[i], boxes[j], out normal);
					if (depth <= 0f)
						continue;
					Vector3 move = normal * depth;
					body.transform.position += move;
					for (int k = 0; k < cols.Count; k++)
						if (owners[k] == body)
							boxes[k].c += move;
					float into = Vector3.Dot(body.velocity, normal);
					if (into < 0f)
						body.velocity -= normal * into;
				}
			}
		}

		// Unity's rules: a trigger pair needs a Rigidbody on one side, a collision pair a
		// non-kinematic one. Exits go first, then Enter or Stay, each to both objects.
		static void SendContacts(List<Collider> cols, Rigidbody[] owners, Box[] boxes)
		{
			var now = new Dictionary<(Collider, Collider), Contact>(new PairComparer());
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = owners[i], rb = owners[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (!Near(boxes[i], boxes[j], trigger ? 0f : skin) || (ra == null && rb == null) || ra == rb || a.gameObject == b.gameObject)
						continue;
					if (!trigger && !Dynamic(ra) && !Dynamic(rb))
						continue;
					Vector3 normal;
					float depth = Penetration(boxes[i], boxes[j], out normal);
					if (trigger ? depth <= 0f : depth <= -skin)
						continue;
					Contact contact = new Contact { trigger = trigger };
					if (!trigger)
					{
						Vector3 va = Velocity(ra), vb = Velocity(rb);
						contact.toA = new Collision(b, rb, vb - va, new ContactPoint(normal));
						contact.toB = new Collision(a, ra, va - vb, new ContactPoint(-normal));
					}
					now[(a, b)] = contact;
				}

			var before = pairs;
			pairs = now;
			foreach (var pair in before)
			{
				Contact current;
				Contact old = pair.Value;
				if (now.TryGetValue(pair.Key, out current) && current.trigger == old.trigger)
					continue;
				Collider a = pair.Key.Item1, b = pair.Key.Item2;
				if (old.trigger)
				{
					Send(a, "OnTriggerExit", b);
					Send(b, "OnTriggerExit", a);
				}
				else
				{
					// A collider that is gone leaves no contacts.
					bool gone = !cols.Contains(a) || !cols.Contains(b);
					Send(a, "OnCollisionExit", gone ? new Collision(b, old.toA.rigidbody, old.toA.relativeVelocity) : old.toA);
					Send(b, "OnCollisionExit", gone ? new Collision(a, old.toB.rigidbody, old.toB.relativeVelocity) : old.toB);
				}
			}
			foreach (var pair in now)
			{
				Contact old;
				Contact contact = pair.Value;
				bool stay = before.TryGetValue(pair.Key, out old) && old.trigger == contact.trigger;
				string message = (contact.trigger ? "OnTrigger" : "OnCollision") + (stay ? "Stay" : "Enter");
				Send(pair.Key.Item1, message, contact.trigger ? pair.Key.Item2 : contact.toA);
				Send(pair.Key.Item2, message, contact.trigger ? pair.Key.Item1 : contact.toB);
			}
		}

		static void Send(Collider to, string message, object arg)
		{
			if (Object.IsAlive(to) && Object.IsAlive(to.gameObject) && to.gameObject.activeInHierarchy)
				to.gameObject.Send(message, arg);
		}

		static bool Dynamic(Rigidbody body)
		{
			return body != null && !body.isKinematic;
		}

		static Vector3 Velocity(Rigidbody body)
		{
			return body != null ? body.stepVelocity : Vector3.zero;
		}

		static bool Near(in Box a, in Box b, float margin)
		{
			Vector3 d = a.c - b.c;
			return System.MathF.Abs(d.x) <= a.e.x + b.e.x + margin && System.MathF.Abs(d.y) <= a.e.y + b.e.y + margin
				&& System.MathF.Abs(d.z) <= a.e.z + b.e.z + margin;
		}

		// How deep a is in b along the face axes of both boxes (negative: the gap), and the
		// direction from b toward a. b's faces win near-ties, so a box on a floor gets the floor's up.
		static float Penetration(in Box a, in Box b, out Vector3 normal)
		{
			Vector3 d = a.c - b.c;
			float best = float.MaxValue;
			normal = Vector3.up;
			for (int k = 0; k < 6; k++)
			{
				Vector3 u = k < 3 ? b.Axis(k) : a.Axis(k - 3);
				float s = Vector3.Dot(d, u);
				float overlap = a.Radius(u) + b.Radius(u) - System.MathF.Abs(s);
				if (overlap < best - 1e-5f)
				{
					best = overlap;
					normal = s < 0f ? -u : u;
				}
			}
			return best;
		}

		class Contact
		{
			public bool trigger;
			public Collision toA, toB;
		}

		// Pairs are compared by reference: destroyed colliders compare equal under Object's ==.
		class PairComparer : IEqualityComparer<(Collider, Collider)>
		{
			public bool Equals((Collider, Collider) x, (Collider, Collider) y)
			{
				return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
			}

			public int GetHashCode((Collider, Collider) p)
			{
				return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
			}
		}
	}
}
