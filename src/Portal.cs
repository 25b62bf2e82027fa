/*
 * Links pairs of portals. Each portal owns a View camera rig that shows the scene from its
 * partner's side, and a static id-keyed registry lets saved spawns and LastUsedPortal name a
 * portal. Cull marks a portal Active when the player is near and the portal lies in the main
 * camera's frustum. A View is switched on only while some portal in its Ins list is Active. While
 * Active, LateUpdate places the partner's View to mirror the player's camera relative to this
 * portal, and entering the trigger from the front teleports the player, with a shared cooldown
 * that blocks an instant return.
 */
using UnityEngine;
using System.Collections.Generic;

public class Portal : MonoBehaviour
{
    /// <summary>
    /// Portals whose partner is this one, which means the portals that display this portal's View.
    /// Cull enables View while any of them is Active; entries are added in their Start and in the
    /// Other setter.
    /// </summary>
    public List<Portal> Ins { get; set; }

    public Portal other;

    public Transform View { get; set; }

    /// <summary>
    /// Rewires the link. This portal leaves the old partner's Ins, takes the new partner's View as
    /// the view it drives, and joins the new partner's Ins; the old other must already be set.
    /// </summary>
    public Portal Other
    {
        set
        {
            other.Ins.Remove(this);
            other = value;
            otherView = other.View;
            other.Ins.Add(this);
        }
    }

    /// <summary>
    /// Shared across portals so that only the first portal to Start subscribes ExitLevel.
    /// </summary>
    private static bool loaded = false;
    /// <summary>
    /// Keyed by the id from GetId and cleared on level exit so the next level's portals can
    /// register.
    /// </summary>
    private static Dictionary<string, Portal> portals = new Dictionary<string, Portal>();

    public static Transform LastUsedPortal { get; private set; }

    private bool isActive;
    /// <summary>
    /// Returns the view that the first Active portal in dictionary order drives (its partner's
    /// View, whose image it shows), or null when none is Active.
    /// </summary>
    public static Transform ActiveView
    {
        get
        {
            foreach (var p in portals)
            {
                if (p.Value.Active)
                {
                    return p.Value.otherView;
                }
            }
            return null;
        }
    }

    public bool Active
    {
        get
        {
            return isActive;
        }
        set
        {
            isActive = value;
        }
    }

    private string thisId = string.Empty;
    public string Id
    {
        get
        {
            return thisId;
        }
    }

    Transform otherView;

    /// <summary>
    /// When true, arriving here through the partner stores this portal's Id as the saved spawn.
    /// </summary>
    public bool isSavePoint = true;

    /// <summary>
    /// Player distance below which the portal animates and can become Active.
    /// </summary>
    public float activationDistance = 50.0f;

    /// <summary>
    /// The images and materials are loaded by the first Awake and shared by all portals; matId
    /// holds the index of the entry in mats that was last applied.
    /// </summary>
    static Texture2D[] imgs = null;
    static Material[] mats = null;
    int matId;

    /// <summary>
    /// Walks from this transform to the root, prepending "_" plus each name and skipping names that
    /// contain Part as well as the one named Levels, then drops the leading underscore. For
    /// example, Levels/Level1/Part2/Entry1 gives Level1_Entry1.
    /// </summary>
    string GetId()
    {
        string id = string.Empty;
        Transform current = transform;

        while (current != null)
        {
            if (!current.name.Contains("Part") &&
                current.name != "Levels")
            {
                id = id.Insert(0, "_" + current.name);
            }
            current = current.parent;
        }

        return id.Substring(1);
    }

    /// <summary>
    /// An unknown id only logs and returns false, which leaves LastUsedPortal unchanged.
    /// </summary>
    public static bool SetLastUsedPortal(string id)
    {
        if (portals.ContainsKey(id))
        {
            LastUsedPortal = portals[id].transform;
            return true;
        }
        Debug.Log("invalid portal: " + id);
        return false;
    }

    /// <summary>
    /// Clears the flag and the registry so that the next portal to Start subscribes again.
    /// </summary>
    void ExitLevel()
    {
        loaded = false;
        portals.Clear();
    }

    /// <summary>
    /// Registers the portal under its id. The name must contain Entry or Exit, and for a duplicate
    /// id the error is logged and the first portal keeps the entry.
    /// </summary>
    void Awake()
    {
        gameObject.AddComponent<AudioSource>();

        // Expects a child named View that has CameraLeft and CameraRight children.
        View = transform.FindChild("View");

        View.gameObject.AddComponent<RenderSkybox>();
        View.FindChild("CameraLeft").gameObject.AddComponent<RenderSkybox>();
        View.FindChild("CameraRight").gameObject.AddComponent<RenderSkybox>();

        // Hidden until Cull finds an Active portal in Ins.
        View.gameObject.SetActive(false);

        Ins = new List<Portal>();

        if (imgs == null)
        {
            imgs = new Texture2D[15];
            for (int i = 0; i < imgs.Length; i++)
            {
                // Pads to two digits, so indices 0 to 14 load glitch_img00 to glitch_img14.
                string img_id = i < 10 ? "0" + i : i.ToString();
                imgs[i] = Resources.Load("glitch_img" + img_id) as Texture2D;
            }

            mats = new Material[2];
            mats[0] = Resources.Load("portal_mat") as Material;
            mats[1] = Resources.Load("portal_off_mat") as Material;
        }

        if (gameObject.name.Contains("Entry") || gameObject.name.Contains("Exit"))
        {
            thisId = GetId();
            if (portals.ContainsKey(thisId))
            {
                Debug.LogError("Scene cannot contain two portals with the same id: " + thisId, transform.parent);
            }
            else
            {
                portals[thisId] = this;
            }
        }
        else
        {
            Debug.LogError("Portal names must be in the format \"Entry/Exit + uint\"", transform);
        }
    }

    /// <summary>
    /// Runs after all Awakes, so the partner's View and Ins exist; it takes the partner's View as
    /// the one this portal drives and joins the partner's Ins.
    /// </summary>
    void Start()
    {
        // multiple portals, but only listen once.
        if (!loaded)
        {
            GameManager.Instance.ExitLevel += ExitLevel;
            loaded = true;
        }

        if (!other)
        {
            Debug.LogError("Portal: " + name + " is not connected to another portal", transform);
        }
        otherView = other.View;

        other.Ins.Add(this);
    }

    /// <summary>
    /// Seconds each glitch image stays up; the 15 images cycle every 1.2 s.
    /// </summary>
    const float imageInterval = 0.08f;

    void FixedUpdate()
    {
        Cull();
    }

    /// <summary>
    /// Shared teleport cooldown: it is set to 1 and drops by 8 per second, so it reaches 0 after
    /// about 0.125 s, and OnTriggerEnter acts only at approximately zero.
    /// </summary>
    static float delay = 0.0f;
    // The frame in which delay last decayed, so every portal's LateUpdate decays it once a frame.
    static int delayFrame = -1;

    void LateUpdate()
    {
        if (delayFrame != Time.frameCount)
        {
            delayFrame = Time.frameCount;
            delay -= (Time.deltaTime * 8.0f);
            delay = Mathf.Clamp01(delay);
        }

        // Matches the View rig to the camera mode: the plain camera without VR, and the OVR
        // controller plus both eye cameras with VR.
        if (PlayerController.PlayerExists())
        {
            bool usingVR = MainCamera.Instance.UsingVR;
            View.camera.enabled = !usingVR;
            View.GetComponent<OVRCameraController>().enabled = usingVR;
            View.FindChild("CameraLeft").gameObject.SetActive(usingVR);
            View.FindChild("CameraRight").gameObject.SetActive(usingVR);
        }

        // Infinity when there is no player, so the portal takes its off material.
        float distance = PlayerController.PlayerExists() ? Vector3.Distance(transform.position, PlayerController.GetPlayer().position) : float.PositiveInfinity;
        float cutOff = 0.0f;
        if (distance < activationDistance)
        {
            if (matId != 0)
            {
                renderer.material = mats[0];
                matId = 0;
            }

            // The random cutoff changes each frame; the image index advances every imageInterval
            // and wraps, so Time.time 1.0 gives 12 % 15 = 12.
            cutOff = Random.Range(0.5f, 1.0f);
            renderer.material.SetFloat("_CutOff", cutOff);

            int idx = (int)(Time.time / imageInterval) % imgs.Length;
            renderer.material.mainTexture = imgs[idx];
        }
        else
        {
            if (matId != 1)
            {
                renderer.material = mats[1];
                matId = 1;
            }
        }

        // update portal position based on the player

        if (Active)
        {
            // Offset from the main camera to this portal, applied below from the partner to place
            // the partner's View.
            var playerRelativePosition = transform.position - MainCamera.Instance.View.transform.position;

            var playerRelativeRotation = MainCamera.Instance.UsingVR ? OVRCamera.Orientation.eulerAngles : MainCamera.Instance.View.transform.eulerAngles;
            // Scaling by Vector3.up keeps only y, so only the yaw is changed: the camera yaw plus
            // both portal yaws plus 180. Two portals at yaw 0 turn the view by 180 degrees.
            playerRelativeRotation += Vector3.Scale(Vector3.up, (transform.eulerAngles + other.transform.eulerAngles) + Vector3.up * 180f);

            Vector3 camPos = other.transform.position - playerRelativePosition;

            // With equal yaws the offset is added instead of subtracted.
            if (Mathf.Approximately(other.transform.eulerAngles.y, transform.eulerAngles.y))
            {
                camPos = other.transform.position + playerRelativePosition;
            }

            // account for difference in player height
            camPos.y = other.transform.position.y - playerRelativePosition.y;

            // The y override above keeps the View's height above the partner equal to the camera's
            // height above this portal.
            otherView.position = camPos;
            otherView.rotation = Quaternion.Euler(playerRelativeRotation);
        }

        Cull();
    }

    /// <summary>
    /// Active needs a player within activationDistance and this renderer inside the main camera's
    /// frustum. An Active portal makes its partner cull again in the same step, and calledFromOther
    /// stops that from recursing. The View is shown only while some portal in Ins is Active.
    /// </summary>
    public void Cull(bool calledFromOther = false)
    {
        // only active if:
        if (PlayerController.PlayerExists())
        {
            float distance = Vector3.Distance(transform.position, PlayerController.GetPlayer().position);
            // player is close enough.
            // portal is in the frustrum.

            bool inFrustrum = renderer.IsWithinFrustrum(MainCamera.Instance.View);

            Active = distance < activationDistance && inFrustrum;
        }
        else
        {
            Active = false;
        }

        if (Active && other != this && !calledFromOther)
        {
            other.Cull(true);
        }

        bool shouldRenderView = false;
        foreach (var portal in Ins)
        {
            if (portal.Active)
            {
                shouldRenderView = true;
                break;
            }
        }

        View.gameObject.SetActive(shouldRenderView);
    }

    /// <summary>
    /// Acts only for the collider named Player, only when the cooldown is zero, and only when the
    /// camera faces into the portal's front, so its forward and the portal's -forward point
    /// opposite ways. Position and yaw use the same mapping as the View mirroring.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.name == "Player")
        {
            if (Mathf.Approximately(delay, 0.0f))
            {
                // only when entering from the front
                float facing = Vector3.Dot(-transform.forward, MainCamera.Instance.View.transform.forward);
                if (facing < 0.0f)
                {
                    // location relative to the player

                    Vector3 relativePosition = transform.position - col.transform.position;
                    Vector3 relativeRotation = col.transform.eulerAngles;
                    relativeRotation += Vector3.Scale(Vector3.up, (transform.eulerAngles + other.transform.eulerAngles) + Vector3.up * 180f);

                    Vector3 posOnExit = other.transform.position - relativePosition;

                    if (Mathf.Approximately(other.transform.eulerAngles.y, transform.eulerAngles.y))
                    {
                        posOnExit = other.transform.position + relativePosition;
                        // With equal yaws the velocity is also reversed.
                        col.rigidbody.velocity = -col.rigidbody.velocity;
                    }

                    // account for player height
                    posOnExit.y = other.transform.position.y - relativePosition.y;

                    // update player rotation and position
                    col.transform.rotation = Quaternion.Euler(relativeRotation);
                    col.transform.position = posOnExit;

                    col.GetComponent<RaycastCollision>().reset();

                    // Records the exit portal, which is saved as spawn only if it is a save point.
                    LastUsedPortal = other.transform;

                    // if save point, then set spawn to the exit portal
                    if (other.isSavePoint)
                    {
                        GameSave.Spawn.Value = other.Id;
                    }

                    // Starts the shared cooldown, blocking every portal's trigger until delay
                    // decays back to zero.
                    delay = 1.0f;

                    AudioManager.Instance.walkThroughPortal.Play();
                }
            }
        }
    }

    /// <summary>
    /// Draws the activation range in the editor.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0.0f, 0.749f, 1.0f, 0.2f);
        Gizmos.DrawWireSphere(transform.position, activationDistance);
    }
}
