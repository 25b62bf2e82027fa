/*
 * Runs the panel that holds the player's nodes: it animates the panel open and closed, pans and
 * zooms its children, and keeps the shader inputs of registered renderers in step. AddItem gives
 * each renderer the panel's world-to-local matrix, the current open extent and a render queue of
 * 3000 plus its id. LateUpdate reapplies these whenever the panel moves or the extent is still
 * animating. The background texture is scaled and offset to follow the same zoom and pan, and the
 * child named Remove is left out of both.
 */
using UnityEngine;
using System.Collections.Generic;

// Class that manages all the nodes in the space created by the player.
public class NodeScreen : RayGameObject
{
	const float zoomSpeed = 0.02f;
	const float defaultZoom = 0.011f;
	const float minZoom = 0.005f;
	const float maxZoom = 0.02f;
	
	const int fixedRenderQueue = 3000;


	NodeContext context;
	Transform remover;

	float zoom = defaultZoom;
	public float Zoom
	{
		// Zoom is read as 0 to 1 over the allowed range, so the default 0.011 reads as (0.011 -
		// 0.005) / (0.02 - 0.005) = 0.4.
		get { return (zoom - minZoom)/(maxZoom - minZoom); }
		set
		{
			// Setting 0.4 gives back 0.011. The texture scale shrinks as zoom grows, reaching 0.55
			// of the original at 0.02, and the offset keeps the scaled texture centred on the pan
			// point.
			float newZoom = (maxZoom - minZoom)*value + minZoom;

			Vector2 newScale = textureScale*(defaultZoom/newZoom);

			renderer.material.mainTextureScale = newScale;
			renderer.material.mainTextureOffset = new Vector2((newScale.x-1f)*(-0.5f) - centre.x, (newScale.y-1f)*(-0.5f) - centre.y);

			for(int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);

				if(child == remover)
				{
					continue;
				}

				NodeImpl impl =  child.GetComponent<NodeImpl>();
				if(impl != null)
				{
					impl.Model.GetComponent<NodeController>().Placed = true;
				}

				// Positions are scaled by the new zoom over the current one, so zoom must only be
				// updated after this loop.
				child.localPosition = Vector3.Scale(child.localPosition * (defaultZoom/zoom), Vector3.one * (newZoom/defaultZoom));

				child.localScale = new Vector3(newZoom, newZoom, 1.0f);
			}

			zoom = newZoom;
		}
	}

	public bool ShowRemover
	{
		get { return remover.gameObject.activeSelf; }
		set { remover.gameObject.SetActive(value); }
	}
	public Transform Remover
	{
		get { return remover; }
	}

	void Awake()
	{
		context = GetComponent<NodeContext>();

		remover = transform.FindChild("Remove");
		ShowRemover = false;

		textureScale = renderer.material.mainTextureScale;
	}

	public override void Start()
	{
		base.Start();

		AddItem(renderer, 0);
		AddItem(remover.renderer, 5);
	}
	
	List<KeyValuePair<Renderer, int>> itemList = new List<KeyValuePair<Renderer, int>>();

	public void AddItem(Renderer item, int id = NodeObjectType.Node)
	{
		SetMaterial(item, id, aabb);
		itemList.Add(new KeyValuePair<Renderer, int>(item, id));
	}

	public void SetMaterial(Renderer item, int id, Vector2 bounds)
	{
		item.material.SetMatrix("_WorldToScreen", transform.worldToLocalMatrix);
		item.material.SetVector("_AABB", new Vector4(bounds.x, bounds.y, 0, 0));

		item.material.renderQueue = fixedRenderQueue + id;
	}
	
	Vector2 aabb = new Vector2(0.5f, 0.0f);
	Vector2 target = new Vector2(0.5f, 0.0f);

	float timer = 0.0f;

	public void Open()
	{
		aabb = new Vector2(0.5f, 0.0f);

		target = Vector2.one*0.5f;
		timer = 0;	

		AudioManager.Instance.openInterface.Play(1f, 1f, Vector3.zero);
	}

	public void Close()
	{
		// Skipped when already closing, so the close sound plays once and the animation is not
		// restarted.
		if(target != new Vector2(0.5f, 0.0f))
		{
			target = new Vector2(0.5f, 0.0f);
			timer = 0;

			AudioManager.Instance.closeInterface.Play(1f, 1f, transform.position);

		}
	}


	Vector3 positionLastFrame = Vector3.zero;

	void Refresh()
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			
			if(child == remover)
			{
				continue;
			}
			
			child.localScale = new Vector3(zoom, zoom, 1.0f);
		}
	}

	Vector2 textureScale = Vector2.one;

	Vector3 centre = Vector3.zero;

	bool Panning()
	{
		return GamePad.ClickHold && !GameManager.Instance.Paused && (hovered || context.HasSelection);
	}

	void LateUpdate()
	{
		timer += Time.deltaTime;
		timer = Mathf.Clamp01(timer);
		// The lerp factor grows with the timer and reaches the target once a second has passed
		// since Open or Close reset it.
		aabb = Vector2.Lerp(aabb, target, timer);

		// The lerp above runs first, so a panel just opened from the closed extent has already
		// moved off it and is not hidden.
		if(aabb == new Vector2(0.5f, 0.0f))
		{
			gameObject.SetActive(false);
		}

		for(int i = 0; i < itemList.Count; i++)
		{
			if(itemList[i].Key == null)
			{
				itemList.RemoveAt(i); // detect if nodes have been destroyed.
				// Steps back so the element shifted into this slot is also checked.
				i--;
			}
		}

		if(positionLastFrame != transform.position || aabb != target)
		{
			foreach(KeyValuePair<Renderer, int> item in itemList)
			{
				SetMaterial(item.Key, item.Value, aabb);
			}
		}
		
		positionLastFrame = transform.position;

		if(hovered || panning)
		{
			// Scrolling zooms only while hovered or panning and is clamped to the zoom range.
			float newZoom = Mathf.Clamp(zoom + Input.GetAxis("Mouse ScrollWheel")*zoomSpeed, minZoom, maxZoom);
			if(newZoom != zoom)
			{
				// Converted back to the 0 to 1 form that the Zoom setter expects.
				Zoom = (newZoom - minZoom)/(maxZoom - minZoom);
			}
		}

		if(hovered || panning)
		{
			if(Panning())
			{
				if(!panning)
				{
					panning = true;
					
					float planeDistance = Mathf.Infinity;
					// Panning starts by recording, in the panel's local space, where the view ray
					// meets the panel plane.
					new Plane(transform.forward, transform.position).Raycast(MainCamera.Instance.ViewRay, out planeDistance);
					offset = transform.InverseTransformPoint(MainCamera.Instance.ViewRay.GetPoint(planeDistance));
				}
			}
		}

		if(panning)
		{
			if(!Panning())
			{
				panning = false;
			}

			float planeDistance = Mathf.Infinity;
			new Plane(transform.forward, transform.position).Raycast(MainCamera.Instance.ViewRay, out planeDistance);
			Vector3 position = transform.InverseTransformPoint(MainCamera.Instance.ViewRay.GetPoint(planeDistance));
			
			// Each frame the children move by the local change in that hit point, and the texture
			// offset moves by the same change times the texture scale, so nodes and background
			// travel together.
			float diffX = position.x - offset.x;
			float diffY = position.y - offset.y;
			offset = position;
			
			Vector2 newScale = textureScale*(defaultZoom/zoom);
			
			centre += new Vector3(diffX*newScale.x, diffY*newScale.y, 0.0f);
			renderer.material.mainTextureOffset = new Vector2((newScale.x-1f)*(-0.5f) - centre.x, (newScale.y-1f)*(-0.5f) - centre.y);

			for(int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);

				if(child == remover)
				{
					continue;
				}

				NodeImpl impl =  child.GetComponent<NodeImpl>();
				if(impl != null)
				{
					impl.Model.GetComponent<NodeController>().Placed = true;
				}

				child.localPosition += new Vector3(diffX, diffY, 0.0f);
			}
		}

		Refresh();
	}

	bool hovered = false;
	bool panning = false;

	Vector3 offset = Vector3.zero;
	
	public override void OnRayMouseOver()
	{
		hovered = MainCamera.Instance.ShowCursor;
		MainCamera.Instance.CanPan = true;
	}

	public override void OnRayMouseExit()
	{
		hovered = false;
		MainCamera.Instance.CanPan = false;
	}
}
