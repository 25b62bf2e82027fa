/*
 * Builds a world-space menu of prefab rows parented under a root GameObject named "Menu", grouped
 * into four pages: pause, restart confirmation, controls and settings. The constructor needs
 * GameManager.Instance and AudioManager.Instance, because it binds their methods as actions. Each
 * Update casts one view ray and passes the collider it hits to every item on the current page.
 * Items use that collider to highlight themselves, run actions on click, or drag slider values,
 * and buttons switch pages through CurrentMenu. PreCull moves the root in front of the view so the
 * menu follows the camera.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameMenuList
{
    // menu item
    class Item
    {
        /// <summary>
        /// Root of the instantiated prefab; Menu sets its local position to stack the rows.
        /// </summary>
        public Transform transform;

        /// <summary>
        /// World height of one row; every row root is scaled to this.
        /// </summary>
        protected static float Height { get { return 0.0385f; } }
        /// <summary>
        /// Set on every background material; Unity's Transparent queue starts at 3000.
        /// </summary>
        protected static int RenderQueue { get { return 2999; } }

        protected static Vector3 GetTextScale(TextMesh text)
        {
            // Background width in row units: text 0.154 wide gives 0.154/0.0385 + 0.05 = 4.05,
            // with a fixed height of 0.3. Bounds are world-space, so callers face the row along
            // world forward before measuring.
            return new Vector3(text.renderer.bounds.size.x / Height + 0.05f, 0.3f, 1);
        }

        /// <summary>
        /// Does nothing in the base class; both subclasses override it.
        /// </summary>
        public virtual void Update(Collider hitCollider)
        {

        }
    }

    // button with a label
    class Button : Item
    {
        private TextMesh text;
        private Renderer quad;
        private Func<string> func;

        /// <summary>
        /// A null action makes the Button a label, shown without hover colors or clicks.
        /// </summary>
        private Action action;

        // label overload
        public Button(string text, Action action = null)
        {
            this.action = action;

            // Wraps fixed text in a lambda, so Update can always call func.
            Init(()=>
            {
                return text;
            });
        }

        // button/label
        public Button(Func<string> func, Action action = null)
        {
            this.action = action;

            Init(func);
        }

        /// <summary>
        /// Labels skip the hover and click handling in Update.
        /// </summary>
        public bool IsLabel { get { return action == null; } }

        public override void Update(Collider hitCollider)
        {
            // update view text
            text.text = func().ToUpper();

            // Forward is set to world forward while rescaling so GetTextScale measures unrotated
            // bounds, and then the orientation is restored.
            Vector3 save = transform.forward;
            transform.forward = Vector3.forward;
            transform.SetLocalScale(Vector3.one * Height);
            quad.transform.SetLocalScale(GetTextScale(text));
            transform.forward = save;

            // only change color if it is a button
            if (!IsLabel)
            {
                if (quad.collider == hitCollider)
                {
                    quad.material.color = Color.white;
                    text.color = Color.black;

                    // The action runs only on the click-down frame while this quad is the hit
                    // collider.
                    if(GamePad.ClickDown) action();
                }
                else
                {
                    quad.material.color = Color.black;
                    text.color = Color.white;
                }
            }
        }

        private void Init(Func<string> func)
        {
            this.func = func;

            // The prefab must have Text and Quad children, or FindChild returns null and the calls
            // below throw.
            Transform prefab = ((GameObject)Resources.Load("MenuItem")).transform; // get prefab
            transform = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as Transform;
            transform.name = IsLabel ? "Label" : "Button";
            // Found by name, so it finds the root that the GameMenuList constructor creates and
            // names before building any items.
            transform.parent = GameObject.Find("Menu").transform;
            transform.localScale = Vector3.one * Height;

            text = transform.FindChild("Text").GetComponent<TextMesh>();
            text.text = func().ToUpper();
            quad = transform.FindChild("Quad").renderer;
            quad.material.renderQueue = Item.RenderQueue;
            quad.transform.localScale = GetTextScale(text);

            // Hidden until Menu.Enabled shows its page.
            transform.gameObject.SetActive(false);
        }
    };

    // value slider
    class Slider : Item
    {
        /// <summary>
        /// The value is expected to be 0..1: dragging produces 0..1, it is shown as a percentage,
        /// and it is lerped across the track.
        /// </summary>
        private Action<float> setVal;
        private Func<float> getVal;

        private TextMesh txt;
        private TextMesh val;

        private Renderer txtBg;
        private Renderer valBg;
        private Renderer sldBg;
        private Renderer slider;

        public Slider(string text, Action<float> setVal, Func<float> getVal)
        {
            this.setVal = setVal;
            this.getVal = getVal;

            // prefab
            Transform prefab = ((GameObject)Resources.Load("MenuSlider")).transform; // get prefab
            transform = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as Transform;
            transform.name = "Slider";
            transform.parent = GameObject.Find("Menu").transform;
            transform.localScale = Vector3.one * Height;

            // assign
            txt = transform.FindChild("Text").GetComponent<TextMesh>();
            val = transform.FindChild("Value").GetComponent<TextMesh>();

            txt.text = text;
            // Truncates, so 0.756 shows "75"; Update later rounds it to "76".
            val.text = ((int)(getVal() * 100)).ToString();

            txtBg = transform.FindChild("TextBg").renderer;
            valBg = transform.FindChild("ValueBg").renderer;
            sldBg = transform.FindChild("SliderBg").renderer;

            txtBg.material.renderQueue = Item.RenderQueue;
            valBg.material.renderQueue = Item.RenderQueue;
            sldBg.material.renderQueue = Item.RenderQueue;

            slider = transform.FindChild("Slider").renderer;

            // Lays out the parts once so the first frame shows them correctly.
            Adjust();

            transform.gameObject.SetActive(false);
        }

        private void Adjust()
        {
            Vector3 save = transform.forward;
            transform.forward = Vector3.forward;

            txtBg.transform.localScale = GetTextScale(txt);
            valBg.transform.localScale = GetTextScale(val);
            float txtScale = txtBg.transform.localScale.x;
            float sldScale = sldBg.transform.localScale.x;
            float valScale = valBg.transform.localScale.x;
            // Parts go left to right as text, track, value, with 0.05 gaps between edges computed
            // from half-widths. For a track 4 wide, the text background centers at -(4 + 0.5)/2 =
            // -2.25.
            txtBg.transform.localPosition = Vector3.right * -(sldScale + 0.5f) * 0.5f;
            sldBg.transform.localPosition = txtBg.transform.localPosition + Vector3.right * ((txtScale + sldScale) * 0.5f + 0.05f);
            valBg.transform.localPosition = sldBg.transform.localPosition + Vector3.right * ((sldScale + valScale) * 0.5f + 0.05f);

            txt.transform.localPosition = txtBg.transform.localPosition;
            val.transform.localPosition = valBg.transform.localPosition;

            // Offset 0.01 on z so the handle is not coplanar with the track.
            slider.transform.localPosition = sldBg.transform.localPosition + Vector3.forward * -0.01f;
            // The handle spans the middle 90% of the track: value 0 sits at -0.45 of its width and
            // value 1 at +0.45.
            slider.transform.localPosition += Vector3.right * Mathf.Lerp(-sldScale * 0.45f, sldScale * 0.45f, getVal());
            transform.forward = save;
        }

        /// <summary>
        /// When other is given, it is the part that takes the text color instead of the TextMesh;
        /// the slider handle is used this way.
        /// </summary>
        private void SetColor(Collider hitCollider, Renderer bg, TextMesh text, Renderer other = null)
        {
            // determine which color to switch to
            Color bgCol = Color.black;
            Color textCol = Color.white;
            // Hovering either the background or other highlights the pair.
            bool otherHovered = other != null ? other.collider == hitCollider : false;
            if (bg.collider == hitCollider || otherHovered)
            {
                bgCol = Color.white;
                textCol = Color.black;
            }

            // change
            if (bg.material.color != bgCol) bg.material.color = bgCol;
            if(other != null)
            {
                if (other.material.color != textCol) other.material.color = textCol;
            }
            else
            {
                if (text.color != textCol) text.color = textCol;
            }
        }

        private float GetT(float x, float v0, float v1)
        {
            // Inverse lerp: x = 0 on the range -0.9..0.9 gives 0.5, and the ends give 0 and 1.
            return (x - v0) / (v1 - v0);
        }

        /// <summary>
        /// Recolors all three parts against the hit collider, handles dragging, then refreshes the
        /// text and layout.
        /// </summary>
        public override void Update(Collider hitCollider)
        {
            // text button colors
            SetColor(hitCollider, txtBg, txt);
            SetColor(hitCollider, valBg, val);
            SetColor(hitCollider, sldBg, null, slider);

            RaycastHit info;
            // Dragging starts only on a click-down over the track, then continues while the button
            // is held, even if the ray leaves the track.
            if(sldBg.collider.Raycast(MainCamera.Instance.ViewRay, out info, 10) && GamePad.ClickDown)
            {
                sliding = true;
            }

            if (sliding)
            {
                if (GamePad.ClickHold)
                {
                    float dist = Mathf.Infinity;
                    Ray ray = MainCamera.Instance.ViewRay;
                    // The view ray is intersected with the handle's own plane, so the handle
                    // follows the pointer across that surface.
                    Plane plane = new Plane(slider.transform.forward, slider.transform.position);
                    plane.Raycast(ray, out dist);
                    slider.transform.position = ray.GetPoint(dist);

                    float newX = slider.transform.localPosition.x;
                    // Clamped to the same 90% span that Adjust uses.
                    newX = Mathf.Clamp(newX, sldBg.transform.localPosition.x - sldBg.transform.localScale.x * 0.45f, sldBg.transform.localPosition.x + sldBg.transform.localScale.x * 0.45f);
                    slider.transform.localPosition = new Vector3(newX, 0, -0.01f);

                    // Converts the clamped x, measured from the track center, back to 0..1 before
                    // storing it.
                    float newValue = GetT(newX - sldBg.transform.localPosition.x, -sldBg.transform.localScale.x * 0.45f, sldBg.transform.localScale.x * 0.45f);
                    setVal(newValue);
                }
                else
                {
                    sliding = false;
                }
            }

            val.text = Mathf.Round(getVal() * 100).ToString();

            // Runs every frame because the value text width changes as the value changes.
            Adjust();
        }

        private bool sliding;

    };

    class Menu
    {
        private Transform transform;
        private Item[] items;

        public Menu(Item[] items)
        {
            this.items = items;
            for (int i = 0; i < items.Length; ++i)
            {
                float pos = (items.Length - i);
                float len = items.Length;
                // Stacks rows top to bottom around the center. With three rows the offsets are
                // 1.5, 0.5 and -0.5 steps, each step being a row scale times 0.3.
                items[i].transform.localPosition = Vector3.up * (pos - len * 0.5f) * items[i].transform.localScale.y * 0.3f;
            }
        }

        /// <summary>
        /// Write-only; shows or hides every row root on the page.
        /// </summary>
        public bool Enabled { set { for (int i = 0; i < items.Length; ++i) items[i].transform.gameObject.SetActive(value); } }

        public void Update()
        {
            // this is time consuming to do every single cycle, but whatever
            RaycastHit info;
            // One raycast of up to 10 units; on a miss the collider is null, so no item counts as
            // hovered.
            Physics.Raycast(MainCamera.Instance.ViewRay, out info, 10);

            for (int i = 0; i < items.Length; ++i)
                items[i].Update(info.collider);
        }
    }

    private Transform transform;
    private List<Menu> menus = new List<Menu>();

    private int current;
    private int CurrentMenu
    {
        get { return current; }
        set
        {
            // Switching hides the old page's rows and shows the new page's rows; setting the same
            // page does nothing.
            int val = Mathf.Clamp(value, 0, menus.Count);
            if (current != val)
            {
                menus[current].Enabled = false;
                menus[val].Enabled = true;
                current = val;
            }
        }
    }

    public bool Enabled
    {
        get
        {
            return transform.gameObject.activeInHierarchy;
        }
        set
        {
            // Closing the menu returns to the pause page, so it reopens there.
            if (value == false) CurrentMenu = 0;
            transform.gameObject.SetActive(value);
        }
    }

    public GameMenuList()
    {        
        transform = new GameObject().transform;
        transform.name = "Menu";
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        // pause
        menus.Add(new Menu(new Item[]
        {
            new Button("RESUME", GameManager.Instance.ExitPause),
            new Button("RESTART", () => CurrentMenu = 1),
            new Button("LEVEL SELECT", GameManager.Instance.LevelSelect),
            new Button("SETTINGS", () => CurrentMenu = 3),
            new Button("CONTROLS", () => CurrentMenu = 2),
            new Button("SUBMIT BUG/FEEDBACK", () => Application.OpenURL(@"https://forms.example/feedback")),
            new Button("QUIT", GameManager.Instance.Quit),
        }));

        // pause > restart
        menus.Add(new Menu(new Item[]
        {
            new Button("ARE YOU SURE?"),
            new Button("YES", GameManager.Instance.Reload),
            new Button("NO", GameManager.Instance.ExitPause),
        }));

        // controls
        menus.Add(new Menu(new Item[]
        {
            new Button(GameSave.Forward.GetDescription, GameSave.Forward.ChangeKey),
            new Button(GameSave.Backward.GetDescription, GameSave.Backward.ChangeKey),
            new Button(GameSave.Left.GetDescription, GameSave.Left.ChangeKey),
            new Button(GameSave.Right.GetDescription, GameSave.Right.ChangeKey),
            new Button(GameSave.Jump.GetDescription, GameSave.Jump.ChangeKey),
            new Button(GameSave.Shoot.GetDescription, GameSave.Shoot.ChangeKey),
            new Button(GameSave.EditObject.GetDescription, GameSave.EditObject.ChangeKey),
            new Button(GameSave.EditGun.GetDescription, GameSave.EditGun.ChangeKey),
            new Button("CLOSE SCREEN: ANY KEY"),
            new Button("RESPAWN AT SAVEPOINT: RETURN"),
            new Button("BACK", () => CurrentMenu = 0),
        }));

        // settings
        menus.Add(new Menu(new Item[]
        {
            new Slider("MUSIC VOLUME", AudioManager.Instance.SetMusicVolumePref, AudioManager.GetMusicVolumePref),
            new Slider("SFX VOLUME", AudioManager.Instance.SetSfxVolumePref, AudioManager.GetSfxVolumePref),
            new Slider("MOUSE SENSITIVITY", val => MainCamera.MouseSensitivity = val, () => GameSave.Sensitivity.Value),
            new Button(() => "INVERT MOUSE Y " + (MainCamera.InvertMouse ? "ON" : "OFF"), () => MainCamera.InvertMouse = !MainCamera.InvertMouse),
            new Button("RESET TO DEFAULT", GameManager.Instance.ResetSettings),
            new Button("CLEAR SAVE DATA", () => { GameSave.Clear(); GameManager.Instance.ExitPause(); }),
            new Button("BACK", () => CurrentMenu = 0),
        }));

        // Page indices follow the Add order (0 pause, 1 restart, 2 controls, 3 settings), and the
        // CurrentMenu lambdas depend on it. Only the pause page is shown, and the whole root
        // starts hidden.
        menus[0].Enabled = true;
        Enabled = false;
    }

    public void Update()
    {
        // Only the current page raycasts and updates.
        menus[CurrentMenu].Update();
    }

    public void PreCull()
    {
        Transform view = MainCamera.Instance.View.transform;
        // Keeps the root 0.2 units ahead of the view and facing along its forward direction, so
        // the menu stays in front wherever the view turns.
        transform.position = view.position + view.forward * 0.2f;
        transform.forward = view.forward;
    }
}
