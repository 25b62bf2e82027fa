/*
 * Runs a main menu made of TextMesh items under the Alignment child. Awake shows the cursor, calls
 * GameSettings.Init, and wraps each item's transform, collider and click action in an Item. Update
 * casts a ray from the mouse every frame, so the hovered item turns black, the others turn white,
 * and a left click runs the hovered item's action. Panels are switched by toggling the Items,
 * Options and Credits GameObjects, and inactive items stay dimmed and never register a hit.
 */
using UnityEngine;
using System;

public class GameMainMenu : MonoBehaviour
{
    /// <summary>
    /// Wraps one clickable TextMesh, its collider and its action; the active flag gates both hits
    /// and recoloring.
    /// </summary>
    class Item
    {
        private Transform transform;
        private TextMesh text;
        private bool active;
        private Action click;

        public Item(Transform transform, Action click, bool active = true)
        {
            this.transform = transform;
            this.text = transform.GetComponent<TextMesh>();
            this.click = click;
            this.active = active;

            // Inactive items start dimmed with offColor, which is white at 10% alpha.
            if (!active) text.color = offColor;
        }

        private static Color offColor = new Color(1, 1, 1, 0.1f);
        public bool Active
        {
            get { return active; }
            // Setting this to false dims the text. Setting it to true does not recolor; the next
            // Update's SetColor repaints the item.
            set { active = value; if(value == false && text.color != offColor) text.color = offColor; }
        }

        public bool Hit(Ray ray)
        {
            RaycastHit info;
            // Tests the ray against this item's own collider only, up to 20 units, so an inactive
            // item reports no hit even when the ray meets it.
            return transform.collider.Raycast(ray, out info, 20) && Active;
        }

        public void SetColor(Color color)
        {
            // Inactive items are skipped, so they keep their dim color.
            if (text.color != color && Active) text.color = color;
        }

        public void Click()
        {
            click();
        }
    };

    private TextMesh version;
    private Item[] items;

    private Camera mainCamera;

	void Awake ()
	{
        Screen.lockCursor = false;
        Screen.showCursor = true;

        // Runs before GameSettings.Version and the GameSave values below are read.
        GameSettings.Init();

        mainCamera = GameObject.Find("Camera").GetComponent<Camera>();

        version = transform.FindChild("Alignment/Version").GetComponent<TextMesh>();
        version.text = "ALPHA " + GameSettings.Version;

        // items
        Func<string, Transform> getItem = id => transform.FindChild("Alignment/" + id);

        // Paths are relative to Alignment; a path that is not found gives a null Transform, and
        // the Item constructor then throws on GetComponent. Sandbox is active only when its saved
        // value is 1. The options toggle flips its saved value between 0 and 1 and rewrites its
        // own label.
        items = new Item[]
        {
            // main
            new Item(getItem("Items/Story"), () => { Application.LoadLevel(1); }, true),
            new Item(getItem("Items/Sandbox"), () => { Application.LoadLevel(2); }, GameSave.Sandbox.Value == 1),
            new Item(getItem("Items/Options"), () => { getItem("Items").gameObject.SetActive(false); getItem("Options").gameObject.SetActive(true); }, true),
            new Item(getItem("Items/Credits"), () => { getItem("Items").gameObject.SetActive(false); getItem("Credits").gameObject.SetActive(true); }, true),
            new Item(getItem("Items/Quit"), () => { Application.Quit(); }, true),

            // credits
            new Item(getItem("Credits/Back"), () => { getItem("Items").gameObject.SetActive(true); getItem("Credits").gameObject.SetActive(false); }, true),

            // options
            new Item(getItem("Options/Rift"), () => { GameSave.Rift.Value = GameSave.Rift.Value == 0 ? 1 : 0; getItem("Options/Rift").GetComponent<TextMesh>().text = "OCULUS RIFT " + (GameSave.Rift.Value == 0 ? "OFF" : "ON"); }, true),
            new Item(getItem("Options/Back"), () => { getItem("Items").gameObject.SetActive(true); getItem("Options").gameObject.SetActive(false); }, true),
        };

        // Sets the toggle label from the saved value at startup, so it is correct before the first
        // click.
        getItem("Options/Rift").GetComponent<TextMesh>().text = "OCULUS RIFT " + (GameSave.Rift.Value == 0 ? "OFF" : "ON");
	}

    private void Update()
    {
        // Builds one ray from the camera through the mouse position; every item tests the same
        // ray.
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);

        for(int i = 0; i < items.Length; ++i)
        {
            bool hit = items[i].Hit(ray);
            // GetKeyDown fires only on the press frame, so holding the button runs an action once.
            if (hit && Input.GetKeyDown(KeyCode.Mouse0))
            {
                items[i].Click();
            }

            // Hovered items turn black and the rest turn white; SetColor leaves inactive items
            // unchanged.
            Color color = hit ? Color.black : Color.white;
            items[i].SetColor(color);
        }
    }
}
