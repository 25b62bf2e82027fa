/*
 * Drives a rigidbody first-person player: callers feed it mouse deltas, a movement vector and a
 * jump flag, and FixedUpdate turns these into clamped velocity changes, jumps and gravity
 * handling. Gravity is switched by a ProgrammableValues component added at Start. A platform the
 * player stands on is tracked as Parent so its motion and growth carry the player along. Respawns
 * run as a coroutine that plays a glitch or fade effect and fills spawnData halfway through. The
 * next FixedUpdate then moves the player and clears spawnData. Falling with no solid collider
 * below within 100 units sends the player back to the last safe ground point.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// Position, facing and head euler angles to apply on the next physics step.
    /// </summary>
    private class Spawn
    {
        public Vector3 position = Vector3.zero;
        public Vector3 forward = Vector3.zero;
        public Vector3 rotation = Vector3.zero;

        public Spawn(Vector3 pos, Vector3 fwd, Vector3 rot)
        {
            position = pos;
            forward = fwd;
            rotation = rot;
        }

        /// <summary>
        /// Defaults to 0.48 above the game's spawn point. With a last used portal, it places the
        /// player 2 units back along the portal's forward and 1.48 down, facing the reverse of that
        /// forward.
        /// </summary>
        public static Spawn GetSavedData()
        {
            Vector3 position = GameManager.Instance.Spawn.transform.position + Vector3.up * 0.48f;
            Vector3 forward = GameManager.Instance.Spawn.transform.forward;
			if (Portal.LastUsedPortal != null)
			{
				position = Portal.LastUsedPortal.position - Portal.LastUsedPortal.forward * 2 - Vector3.up * 1.48f;
				forward = Portal.LastUsedPortal.forward * -1;
			}
			return new Spawn(position, forward, Vector3.zero);
        }
    }

    /// <summary>
    /// Pending spawn; non-null only until the next ApplySpawnData consumes it.
    /// </summary>
    private Spawn spawnData = null;

    /// <summary>
    /// Set by upward-facing collisions and cleared at the end of each FixedUpdate, so it only lasts
    /// one step.
    /// </summary>
    private bool onGround = false;
    private bool jumpButton = false;
    private bool respawnButton = false;
    private bool respawning = false;

    private float mSpeed = 10.0f;
    private float mAcceleration = 1.0f;
    private float jump = 20.0f;
    private float jumpFwd = 1.0f;

    private Vector3 mMovement = Vector3.zero;
    private Vector3 lastGroundedPosition = Vector3.zero;
    private Vector3 lastGroundedRotation = Vector3.zero;
    private Vector3 lastGroundedForward = Vector3.zero;

    private Vector3 lastFramePosition = Vector3.zero;

    private Transform headTransform;
    
    private Transform parent;
    private Vector3 lastParentPosition = Vector3.zero;
    private Vector3 lastParentScale = Vector3.one;

    private Vector3 groundedForce = Vector3.zero;

    private ProgrammableValues values;

    public Transform Head { get { return headTransform; } }

    /// <summary>
    /// The baseline position and scale are reset only when the parent changes, so reassigning the
    /// same surface every OnCollisionStay keeps the motion delta intact.
    /// </summary>
    private Transform Parent
    {
        set
        {
            if (parent != value)
            {
                parent = value;
                lastParentPosition = (value != null) ? parent.position : Vector3.zero;
                lastParentScale = (value != null) ? parent.lossyScale : Vector3.one;
            }
        }
        get { return parent; }
    }

    // Use this for initialization
	private void Start()
    {
		// Gravity is applied by hand in FixedUpdate, so it starts off here.
		rigidbody.useGravity = false;
        headTransform = transform.FindChild("UpperBody/Head");
        groundedForce = Physics.gravity * 0.1f;
		// This must come before ApplySpawnData, which writes values.UseGravity.
		values = gameObject.AddComponent<ProgrammableValues>();
		if (GameSave.Spawn.Exists && GameSave.Spawn.Value != string.Empty)
		{
			if (Portal.SetLastUsedPortal(GameSave.Spawn.Value))
			{
				spawnData = Spawn.GetSavedData();
				ApplySpawnData();
			}
			else
			{
				// If the saved value names no portal, an anchor object is used, raised 0.48 like
				// the default spawn. Without one, the player falls back to the default spawn
				// point.
				GameObject anchor = GameObject.Find("Levels/Level?/Anchor");
				if (anchor == null)
					spawnData = Spawn.GetSavedData();
				else
				{
					Transform t = anchor.transform;
					spawnData = new Spawn(t.position + Vector3.up * 0.48f, t.forward, Vector3.zero);
				}
				ApplySpawnData();
			}
		}
    }

    public void MouseUpdate(Vector2 delta)
    {
        Vector2 xy = delta;
        if (MainCamera.InvertMouse)
            xy.y = -xy.y;
        // Sensitivity 0 gives 20 and 1 gives 280; at 0.5 (150), a 1-unit delta turns 150 * 0.02 =
        // 3 degrees.
        float mouseSensitivity = 20.0f + 260.0f * MainCamera.MouseSensitivity;
        float rotX = xy.y * 0.02f * mouseSensitivity;
		float rotY = xy.x * 0.02f * mouseSensitivity;

        transform.rotation = Quaternion.AngleAxis(rotY, transform.up) * transform.rotation;
        headTransform.rotation = Quaternion.AngleAxis(rotX, transform.right) * headTransform.rotation;
        // localEulerAngles.x lies in 0..360, so pitch past 85 down or 85 up (275) is snapped back.
        // For example, 100 becomes 85 and 200 becomes 275.
        float rot = headTransform.localEulerAngles.x;
        if (rot > 85.0f && rot < 180.0f)
            rot = 85;
        if (rot < 275.0f && rot > 180.0f)
            rot = 275;

        headTransform.localEulerAngles = new Vector3(rot, 0.0f, 0.0f);
    }

    /// <summary>
    /// Moves the player by the parent's position change plus half of any y-scale growth, so a
    /// platform that grows lifts the player. The baseline only advances when there was movement.
    /// </summary>
    public void ApplyParentTransform()
    {
        if (Parent != null)
        {
            Vector3 deltaPosition = Parent.position - lastParentPosition;
            deltaPosition.y += Mathf.Max(0, Parent.lossyScale.y - lastParentScale.y) * 0.5f;
            if(deltaPosition.magnitude > 0)
            {
                transform.position += deltaPosition;
                lastParentPosition = Parent.position;
                lastParentScale = Parent.lossyScale;
                // Resets RaycastCollision after the position has been changed directly.
                GetComponent<RaycastCollision>().reset();
            }
        }
    }

    private void ApplySpawnData()
    {
        if (spawnData != null)
        {
            transform.position = spawnData.position;
            transform.forward = spawnData.forward;
            headTransform.localEulerAngles = spawnData.rotation;
            GetComponent<RaycastCollision>().reset();
            rigidbody.velocity = Vector3.zero;
			values.UseGravity = true;

			spawnData = null;
        }
    }

    private void FixedUpdate()
    {
        // Applied first so a spawn queued by the Respawning coroutine takes effect before movement
        // is computed.
        ApplySpawnData();
        lastFramePosition = transform.position;
        respawnButton = false;

        ApplyParentTransform();

        bool isGrounded = this.isGrounded();

        Vector3 playerMovement = transform.TransformDirection(mMovement);
        // In VR, the direction comes from the headset orientation; the body rotation is swapped in
        // only for the transform call and then restored.
        if (MainCamera.Instance.UsingVR)
        {
            Quaternion rotation = transform.rotation;
            transform.rotation = OVRCamera.Orientation;
            playerMovement = transform.TransformDirection(mMovement);
            transform.rotation = rotation;
        }
        playerMovement *= mSpeed;
        Vector3 velChange = playerMovement - rigidbody.velocity;
        // Each step can change horizontal speed by at most mAcceleration per axis. From rest
        // toward 10, x changes by 1 per step. Vertical speed is left to gravity and jumps.
        velChange.x = Mathf.Clamp(velChange.x, -mAcceleration, mAcceleration);
        velChange.z = Mathf.Clamp(velChange.z, -mAcceleration, mAcceleration);
        velChange.y = 0;
        rigidbody.AddForce(velChange, ForceMode.VelocityChange);
        
		if (isGrounded)
        {
            if (jumpButton && values.UseGravity)
            {
                Vector3 jumpVelocity = rigidbody.velocity;
                jumpVelocity += transform.up * jump;
                rigidbody.velocity = jumpVelocity;
            }
        }
        else
        {
            bool tooLow = true;
            // If none of the non-trigger colliders within 100 units sits lower than the player,
            // there is nothing to land on.
            Collider[] inArea = Physics.OverlapSphere(transform.position, 100.0f);
            foreach (Collider c in inArea)
            {
                if (!c.isTrigger)
                {
                    if (c.transform.position.y < transform.position.y)
                        tooLow = false;
                }
                if (!tooLow)
                    break;
            }

            if (tooLow)
            {
                RespawnAtSafe();
            }
        }

		if (values.UseGravity)
		{
			// While gravity is enabled, real gravity acts only in the air. On the ground, a tenth
			// of gravity keeps the player pressed onto the surface.
			if (rigidbody.useGravity != !isGrounded)
				rigidbody.useGravity = !isGrounded;

			if (!rigidbody.useGravity)
				rigidbody.AddForce(groundedForce, ForceMode.Acceleration);
		}
		else if (rigidbody.useGravity)
		{
			// Switching gravity off also cancels any vertical speed.
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
			rigidbody.useGravity = false;
		}

        // TargetForce is consumed once as an impulse. Volume is clamp01(magnitude * 0.002) and
        // pitch is 1 + (1 - volume) * 2, so a force of 250 plays at 0.5 volume and pitch 2.
        if (values.TargetForce.magnitude > 0)
        {
            Vector3 force = values.TargetForce;
            values.TargetForce = Vector3.zero;
            rigidbody.AddForce(force, ForceMode.Impulse);
            AudioManager.Instance.forceJump.Play(Mathf.Clamp01(force.magnitude * 0.002f), 1.0f + (1.0f - Mathf.Clamp01(force.magnitude * 0.002f)) * 2, Vector3.zero);
        }

        jumpButton = false;
        onGround = false;
    }

    public bool isMoving()
    {
        return mMovement.magnitude > 0;
    }

    public bool isGrounded()
    {
        float bias = 0.025f;
        float rayLength = bias * 2;

        // Five short rays (0.05 long) start just above the feet at the centre and 0.5 out to each
        // side. If none hits a solid collider, the collision flag is used instead.
        Vector3 rayOrigin = transform.position - transform.up * (1 - bias);
        Vector3[] rayPositions = {
                                     rayOrigin,
                                     rayOrigin + transform.forward * 0.5f,
                                     rayOrigin - transform.forward * 0.5f,
                                     rayOrigin + transform.right * 0.5f,
                                     rayOrigin - transform.right * 0.5f
                                 };

        for (int i = 0; i < rayPositions.Length; i++)
        {
            RaycastHit hit;
            if (Physics.Raycast(rayPositions[i], -transform.up, out hit, rayLength))
            {
                if (!hit.collider.isTrigger)
                    return true;
            }
        }
        return onGround;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only a contact whose normal points straight up counts as ground and becomes the Parent.
        if (Mathf.Approximately(collision.contacts[0].normal.y, 1))
        {
            Parent = collision.transform;
            onGround = true;
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if (Mathf.Approximately(collision.contacts[0].normal.y, 1))
        {
            Parent = collision.transform;
            onGround = true;
            // The safe-ground point is recorded only when the surface has no ProgrammableValues,
            // and it uses the pre-step position.
            if (Parent.GetComponent<ProgrammableValues>() == null)
            {
                lastGroundedPosition = lastFramePosition;
                lastGroundedRotation = headTransform.localEulerAngles;
                lastGroundedForward = transform.forward;
            }
        }
    }
    
    void OnCollisionExit(Collision collision)
    {
        // No contacts means there is no normal to test, so the parent is kept.
        if(collision.contacts.Length == 0)
            return;
        if (Mathf.Approximately(collision.contacts[0].normal.y, 1))
        {
            Parent = null;
        }
    }

    public void Movement(Vector3 move)
    {
        mMovement = move;
    }

    public void Jump(bool jump)
    {
        jumpButton = jump;
    }

    /// <summary>
    /// The respawning flag makes overlapping calls exit at once. The first half lasts 0.25 s
    /// (glitch on, or fade down). Then spawnData is set for FixedUpdate, and the second half
    /// restores the view.
    /// </summary>
    private IEnumerator Respawning(Spawn data)
    {
        if (!respawning)
        {
            respawning = true;
            float time = 0.25f;
            AudioManager.Instance.respawn.Play(1.0f, 1.0f, Vector3.zero);
            if (!MainCamera.Instance.UsingVR)
            {
                GlitchEffect glitch = MainCamera.Instance.View.GetComponent<GlitchEffect>();
                glitch.enabled = true;
                glitch.intensity = 1.0f;
                yield return new WaitForSeconds(time);
            }
            else
            {
                FadeOut[] fade = new FadeOut[] { MainCamera.Instance.View.GetComponent<FadeOut>(), MainCamera.Instance.transform.FindChild("CameraLeft").GetComponent<FadeOut>() };
                foreach (FadeOut f in fade)
                    f.enabled = true;
                float t = 0.0f;
                while (t < time)
                {
                    t += Time.deltaTime;
                    foreach (FadeOut f in fade)
                        f.Fade -= Time.deltaTime * ( 1.0f / time) * 1.25f;
                    yield return new WaitForEndOfFrame();
                }
            }
            spawnData = data;
            if (!MainCamera.Instance.UsingVR)
            {
                yield return new WaitForSeconds(time);
                GlitchEffect glitch = MainCamera.Instance.View.GetComponent<GlitchEffect>();
                glitch.intensity = 0.0f;
                glitch.enabled = false;
            }
            else
            {
                FadeOut[] fade = new FadeOut[] { MainCamera.Instance.View.GetComponent<FadeOut>(), MainCamera.Instance.transform.FindChild("CameraLeft").GetComponent<FadeOut>() };
                float t = 0.0f;
                while (t < time)
                {
                    t += Time.deltaTime;
                    foreach (FadeOut f in fade)
                        f.Fade += Time.deltaTime * (1.0f / time) * 1.25f;
                    yield return new WaitForEndOfFrame();
                }
                foreach (FadeOut f in fade)
                {
                    // Fade is forced to exactly 1 because frame-time stepping can overshoot.
                    f.Fade = 1.0f;
                    f.enabled = false;
                }
            }
            respawning = false;
        }
    }

    public void RespawnAtSave()
    {
        StartCoroutine(Respawning(Spawn.GetSavedData()));
    }

    public void RespawnAt(Vector3 pos, Vector3 fwd)
    {
        StartCoroutine(Respawning(new Spawn(pos, fwd, Vector3.zero)));
    }

    /// <summary>
    /// Uses the last point recorded by OnCollisionStay on a surface without ProgrammableValues,
    /// with the facing and head angles stored there.
    /// </summary>
    public void RespawnAtSafe()
    {
        Spawn data = new Spawn(lastGroundedPosition, lastGroundedForward, lastGroundedRotation);
        StartCoroutine(Respawning(data));
    }
}
