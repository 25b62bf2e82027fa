/*
 * Inventory entry that, when clicked, replaces the inventory's shown Items with its own list and
 * plays a click sound, growing slightly while hovered.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryCategory : InventoryItem
{
	private InventoryModel inventory;
	private List<Transform> items = new List<Transform>();
	private bool over = false;

	private Vector3 initialScale = Vector3.one;

	public List<Transform> Items { get { return items; } }

	private void Start()
	{
		inventory = transform.parent.GetComponent<InventoryModel>();
		initialScale = transform.localScale;
	}

	private void Update()
	{
		var to = over ? initialScale * 1.05f : initialScale;
		transform.localScale = Vector3.Lerp(transform.localScale, to, Time.deltaTime * 8f);
		renderer.enabled = over;
		// over is reset each frame, so the highlight lasts only while OnMouse keeps being called
		// every frame.
		over = false;
	}

	public void Destroy()
	{
		foreach (var item in items)
		{
			Destroy(item.gameObject);
		}
		Destroy(gameObject);
	}

	public override void OnMouse()
	{
		over = true;

		if (GamePad.ClickDown)
		{
			over = false;
			renderer.enabled = false;
			transform.localScale = initialScale;
			// An empty category leaves the current items in place.
			if (items.Count > 0)
			{
				inventory.Items = items;
			}
			AudioManager.Instance.interfaceClick.Play();
		}
	}
}
