/*
 * Inventory entry that spawns a node: a click while the IDE has a current screen asks that screen
 * to create an instance of Prefab at this entry's position. Prefab and IDE are assigned from
 * outside and are needed before a click. Hover growth works as in InventoryCategory.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryNode : InventoryItem
{
	public Transform Prefab { get; set; }
	public IDEModel IDE { get; set; }

	private InventoryModel inventory;
	private TextMesh text;
	private List<Transform> items = new List<Transform>();
	private bool over = false;

	private Vector3 initialScale = Vector3.one;

	private void Start()
	{
		inventory = transform.parent.GetComponent<InventoryModel>();
		items.Add(transform);
		text = transform.FindChild("Text").GetComponent<TextMesh>();
		text.lineSpacing = 0.8f;
		initialScale = transform.localScale;
	}

	private void Update()
	{
		var targetScale = over ? initialScale * 1.05f : initialScale;
		transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Time.deltaTime * 8f);
		renderer.enabled = over;
		over = false;
	}

	/// <summary>
	/// Stretches only y and counter-scales the text so it keeps its size 0.05 below the top, e.g.
	/// scale 2 puts it at local y 0.475 with y scale 0.5.
	/// </summary>
	private void SetScale(float scale)
	{
		transform.localScale = new Vector3(transform.localScale.x, scale, transform.localScale.z);
		text.transform.localPosition = new Vector3(text.transform.localPosition.x, 0.5f - 0.05f / scale, text.transform.localPosition.z);
		text.transform.localScale = new Vector3(text.transform.localScale.x, 1f / scale, text.transform.localScale.z);
	}

	public override void OnMouse()
	{
		over = true;

		if (GamePad.ClickDown)
		{
			transform.localScale = initialScale;
			if (IDE.CurrentScreen)
			{
				AudioManager.Instance.interfaceClick.Play();
				var node = IDE.CurrentScreen.CreateNewInstance(Prefab);
				node.position = transform.position;
				// Z is zeroed locally so the new node lies on the screen's plane after the world
				// placement.
				node.localPosition = new Vector3(node.localPosition.x, node.localPosition.y, 0f);
			}
		}
	}
}
