/*
 * Pointer events for colliders, driven by a ray from the mouse or, when a player exists, from the
 * camera's view ray. Each instance registers its collider under an increasing id on Start. Raycast
 * finds the nearest unpaused hit and passes each registered object its hit state through Process,
 * which turns it into enter, over, exit, down, drag and up callbacks. While a press holds a
 * selection, hit testing is skipped and the selected object keeps the hit until release.
 */
using UnityEngine;
using System.Collections.Generic;

public class RayGameObject : MonoBehaviour
{
	private static Dictionary<uint, Collider> objects = new Dictionary<uint, Collider>();
	private static uint nextId = 1;
	private static uint selectedId = 0;

	private uint id;
	private bool hitThisFrame = false;
	private bool hitLastFrame = false;
	private bool isSelected = false;

	private bool paused = false;
	/// <summary>
	/// Pausing the selected object drops the selection so it no longer freezes hit testing.
	/// </summary>
	public bool Paused { get { return paused; } set { if (value == true && selectedId == id) selectedId = 0; paused = value; } }

	private static uint GetId()
	{
		return nextId++;
	}

	public static void Raycast()
	{
		float lastDist = Mathf.Infinity;
		// A held selection counts as hit without testing; otherwise 0 means none, since ids start
		// at 1.
		uint hitId = selectedId;

		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (PlayerController.PlayerExists())
		{
			ray = MainCamera.Instance.ViewRay;
		}

		if (selectedId == 0)
		{
			foreach (var kvp in objects)
			{
				var rayOb = kvp.Value.GetComponent<RayGameObject>();
				if (rayOb.Paused)
					continue;
				
				RaycastHit hit;
				// Using lastDist as the limit keeps only hits nearer than the best so far.
				var didHit = kvp.Value.Raycast(ray, out hit, lastDist);
				if (didHit && hit.distance < lastDist)
				{
					lastDist = hit.distance;
					hitId = kvp.Key;
				}
			}
		}

		foreach (var kvp in objects)
		{
			var wasHit = kvp.Key == hitId;
			var rayOb = kvp.Value.GetComponent<RayGameObject>();
			// Every object is processed so those no longer hit receive their exit.
			rayOb.Process(wasHit);
		}
	}

	public void Process(bool wasHit)
	{
		hitLastFrame = hitThisFrame;
		hitThisFrame = wasHit;

		if (hitThisFrame && !hitLastFrame)
		{
			OnRayMouseEnter();
		}

		if (hitThisFrame && hitLastFrame)
		{
			OnRayMouseOver();
		}

		if (!hitThisFrame && hitLastFrame)
		{
			OnRayMouseExit();
		}

		// A press selects this object globally, freezing hit testing in Raycast until release.
		if (hitThisFrame && GamePad.ClickDown)
		{
			isSelected = true;
			selectedId = id;
			OnRayMouseDown();
		}

		if (hitThisFrame && Input.GetKeyDown(KeyCode.Mouse1))
		{
			OnRayAltMouseDown();
		}

		if (hitThisFrame && GamePad.ClickHold && isSelected)
		{
			OnRayMouseDrag();
		}

		// Either a release or losing the hit ends the selection.
		if (!hitThisFrame || GamePad.ClickUp)
		{
			if (isSelected)
			{
				isSelected = false;
				selectedId = 0;
				OnRayMouseUp();
			}
		}
	}

	public virtual void Start()
	{
		id = GetId();
		// The collider must exist because Raycast tests the ray against it.
		objects.Add(id, collider);
	}

	public virtual void OnDestroy()
	{
		if (selectedId == id)
		{
			selectedId = 0;
		}
		objects.Remove(id);
	}

	public virtual void OnRayMouseEnter()
	{
	}

	public virtual void OnRayMouseOver()
	{
	}

	public virtual void OnRayMouseExit()
	{
	}

	public virtual void OnRayMouseDown()
	{
	}

	public virtual void OnRayAltMouseDown()
	{
	}

	public virtual void OnRayMouseDrag()
	{
	}

	public virtual void OnRayMouseUp()
	{
	}
}
