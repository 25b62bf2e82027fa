/*
 * Handles the player's gun: a program, held as a NodeContext screen, can be applied or removed.
 * The Fire and Open calls only latch flags, which Update and FixedUpdate consume. A latched
 * primary shot with a program applied raycasts from the gun and runs the program with the hit
 * exposed through HitObjectNode.Hit. The glow eases toward red while a program is applied and
 * toward white otherwise.
 */
using UnityEngine;

public class ProgrammableGun : MonoBehaviour
{
    Transform gun;
    bool shootButton;
    bool altShootButton;
    bool openButton;

    public LayerMask mask = new LayerMask();

    // The program the gun starts with; empty leaves it without one.
    public string scriptName = string.Empty;

    Renderer display;
    TextMesh text;

    public bool WasFired()
    {
        return shootButton;
    }

    public bool WasAltFired()
    {
        return altShootButton;
    }

    public string Program
    {
        get;
        private set;
    }

    NodeContext screen;

    public bool IsInEdit
    {
        get
        {
            return IsActive && ScreenManager.IsActive(screen);
        }
    }

    public bool IsActive
    {
        get;
        private set;
    }

    /// <summary>
    /// An empty name does nothing; otherwise the gun's existing screen is removed and a new one is
    /// built from functions.
    /// </summary>
    public void ApplyProgram(string name, NodeImpl[] functions)
    {
        if (name == string.Empty)
        {
            return;
        }
        MainCamera.Instance.transform.FindChild("GunAvatar").GetComponent<GunAvatar>().PlayRippAnimation();
        Program = name;
        ScreenManager.Instance.Remove(gun);
        screen = ScreenManager.CreateScreen(gun, Program, functions);
        screen.MainObjectPropertiesToDefault();
        IsActive = true;
    }

    /// <summary>
    /// Acts only while a program is applied; afterwards IsActive is false, which blocks opening and
    /// firing.
    /// </summary>
    public void RemoveProgram()
    {
        if (Program != string.Empty && IsActive)
        {
            MainCamera.Instance.transform.FindChild("GunAvatar").GetComponent<GunAvatar>().PlayRippAnimation();
            ScreenManager.Instance.Remove(gun);
            Program = string.Empty;
            IsActive = false;
        }
    }

    void Awake()
    {
        Program = string.Empty;
        IsActive = false;
        renderer.material.color = GameColors.White;

        // Raycasts hit every layer except Triggers, and this replaces any mask set in the
        // Inspector.
        mask = ~(1 << LayerMask.NameToLayer("Triggers"));
    }

    void Start()
    {
        Transform cam = MainCamera.Instance.transform;
        gun = cam.FindChild("Gun");
        ApplyProgram(scriptName, null);
        text = cam.FindChild("GunAvatar/Display/Text").GetComponent<TextMesh>();
        text.text = Program.ToUpper();
        display = cam.FindChild("GunAvatar/Display").renderer;

        text.renderer.enabled = false;
        display.enabled = false;
    }

    void Update()
    {
        text.renderer.enabled = false;
        display.enabled = false;

        // screen control
        if (!ScreenManager.AnyActive() && openButton && IsActive)
        {
            ScreenManager.MakeActive(screen);
        }
        openButton = false;
    }
    void FixedUpdate()
    {
        // update glow effect
        Color color = renderer.material.color;
        color = Color.Lerp(color, IsActive ? GameColors.Red : GameColors.White, 0.2f);
        renderer.material.color = color;

        // fire gun
        if (shootButton && IsActive)
        {
            AudioManager.Instance.fireGun.Play();

            float maxDistance = 100;
            RaycastHit hit;
            // Hit is set only for the duration of Run, so the program sees the struck transform
            // and it is cleared afterwards.
            if (Physics.Raycast(gun.position, gun.forward, out hit, maxDistance, mask))
            {
                HitObjectNode.Hit = hit.collider.transform;
                screen.Run(false);
                HitObjectNode.Hit = null;
            }
        }
        // Clearing the latches here gives at most one shot per physics step.
        shootButton = false;
        altShootButton = false;
    }
    public void FirePrimary()
    {
        if (IsActive)
        {
            MainCamera.Instance.transform.FindChild("GunAvatar").GetComponent<GunAvatar>().PlayFireAnimation();
            shootButton = true;
        }
    }
    public void SetAutomatic(bool auto)
    {

    }
    public void FireSecondary()
    {
        altShootButton = true;
    }
    public void OpenProgram()
    {
        openButton = true;
    }
    public void SwitchProgram(int val)
    {

    }
}
