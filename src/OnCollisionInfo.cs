/*
 * Records recent contact with the player or with programmable objects. Collision and trigger
 * callbacks fill in the other object, a contact count and an impact force. Reset runs the timers
 * down by one fixed step and clears the per-step fields, so Has and Force stay true for up to
 * holdTime after contact ends.
 */
using UnityEngine;

public class OnCollisionInfo : MonoBehaviour {
	/// <summary>
	/// With a 0.02 s fixed step, seven Reset calls bring a fresh timer to zero.
	/// </summary>
	const float holdTime = 0.125f;

	Transform otherObject;
	float contactTimer = 0;
	float forceTimer = 0;
	
	public Transform What {
		get { return otherObject; }
	}
	
	public int Count {
		get;
		private set;
	}
	
	public bool Has {
		get { return contactTimer > 0; }
	}

	public float Force {
		get;
		private set;
	}
	
	public void Reset() {
		contactTimer -= Time.fixedDeltaTime;
		// Clamping stops the timer at 0 rather than going negative.
		contactTimer = Mathf.Clamp01(contactTimer);
		
		forceTimer -= Time.fixedDeltaTime;
		forceTimer = Mathf.Clamp01(forceTimer);
		
		otherObject = null;
		
		Count = 0;
		
		// Force stays in place until its own timer runs out, even though Count is cleared on every
		// call.
		if (forceTimer == 0) {
			Force = 0;
		}
	}

	float GetForce(Collision other) {
		Vector3 relativeSpeed = other.relativeVelocity;
		// Only the first contact's normal is used, and a separating velocity gives a negative dot
		// product that is clipped to 0.
		Vector3 normal = other.contacts[0].normal;
		
		return Mathf.Max(Vector3.Dot(relativeSpeed, normal), 0);
	}

	void SetOther(Collider collider) {
		// Only objects named Player or tagged Programmable are remembered, but Count and Force
		// change for any collision.
		if (collider.name == "Player" || collider.tag == "Programmable") {
			otherObject = collider.transform;
			contactTimer = holdTime;
		}
	}

	void OnTriggerEnter(Collider collider) {
		SetOther(collider);
	}

	void OnTriggerStay(Collider collider) {
		SetOther(collider);
	}

	void OnCollisionEnter(Collision other) {
		SetOther(other.collider);
		
		Force = GetForce(other);
		forceTimer = holdTime;
		
		Count++;
	}

	void OnCollisionStay(Collision other) {
		SetOther(other.collider);
		
		Count++;
	}
}
