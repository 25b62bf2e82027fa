/*
 * Drives one input connector on a node: it picks its mesh by connector type, keeps the node's
 * input slot in step with the connector it is attached to, and greys itself out while a drag of
 * another type is in progress. When attached, the filled mesh is shown. When unattached,
 * OnRenderObject draws a type-specific outline with GL lines instead, taken from a table that all
 * instances share and that the first Start builds. The Target setter clears the previous target's
 * own Target before assigning the new value.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropperModel : ConnectorModel
{
	public Mesh[] meshes;

	/// <summary>
	/// Outlines indexed like meshes by TypeToId, where each consecutive pair of points is one
	/// GL.LINES segment; built once and shared by every instance.
	/// </summary>
	private static Vector3[][] meshOutlines = null;
	private static List<DropperModel> currents = new List<DropperModel>();

	public static List<DropperModel> Currents { get { return currents; } }

	/// <summary>
	/// Slot in GUINode.Inputs that this connector writes its target into.
	/// </summary>
	private int inputIndex = 0;
	public int Index { get { return inputIndex; } set { inputIndex = value; } }

	/// <summary>
	/// True when nothing is dragged, when the drag has the same Type and this connector is not
	/// locked to a locked target, or when it is in Currents; e.g. dragging another type greys out
	/// every connector not in Currents.
	/// </summary>
	public bool Show
	{
		get
		{
			var hasValidTarget = Target != null ? Locked && Target.Locked : false;
			var nothingIsBeingDragged = DraggerModel.Current == null;
			var draggingDropperOfSameType = !nothingIsBeingDragged && DraggerModel.Current.Type == Type && !hasValidTarget;
			var isAlreadySelected = Currents.Contains(this);
			return nothingIsBeingDragged || draggingDropperOfSameType || isAlreadySelected;
		}
	}

	public override ConnectorModel Target
	{
		get { return base.Target; }
		set
		{
			// The previous target's Target is cleared before the base setter stores the new value.
			if (Target != null)
			{
				Target.Target = null;
			}

			base.Target = value;

			// After the base assignment Target returns the new value, so the slot at Index gets
			// the new target's GUINode transform, or null when detached.
			if (GUINode != null)
			{
				if (Target != null)
				{
					GUINode.Inputs[Index] = Target.GUINode.transform;
				}
				else
				{
					GUINode.Inputs[Index] = null;
				}
			}
		}
	}

	private Transform mesh;

	private void Start()
	{
		mesh = transform.FindChild("mesh");
		var mf = mesh.GetComponent<MeshFilter>();
		// meshes needs an entry at TypeToId(Type), or this indexing throws.
		mf.mesh = meshes[TypeToId(Type)];

		if (meshOutlines == null)
		{
			// Sized to meshes.Length while indices 0 to 4 are filled, so meshes needs at least
			// five entries.
			meshOutlines = new Vector3[meshes.Length][];

			meshOutlines[0] = new Vector3[] {
				new Vector3(0.5f, 0.5f, 0f), new Vector3(-1f, 0.5f, 0f),
				new Vector3(0.5f, -0.5f, 0f), new Vector3(-1f, -0.5f, 0f),
				new Vector3(-1f, 0.5f, 0f), new Vector3(0f, 0f, 0f),
				new Vector3(0f, 0f, 0f), new Vector3(-1f, -0.5f, 0f),
				new Vector3(0.5f, 0.5f, 0f), new Vector3(0.5f, -0.5f, 0f)
			};

			meshOutlines[1] = new Vector3[] {
				new Vector3(0.5f, 0.5f, 0f), new Vector3(-0.375f, 0.5f, 0f),
				new Vector3(-0.375f, 0.5f, 0f), new Vector3(-0.625f, 0.25f, 0f),
				new Vector3(-0.625f, 0.25f, 0f), new Vector3(-0.375f, 0f, 0f),
				new Vector3(-0.375f, 0f, 0f), new Vector3(-0.625f, -0.25f, 0f),
				new Vector3(-0.625f, -0.25f, 0f), new Vector3(-0.375f, -0.5f, 0f),
				new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.375f, -0.5f, 0f),
				new Vector3(0.5f, 0.5f, 0f), new Vector3(0.5f, -0.5f, 0f)
			};

			meshOutlines[2] = new Vector3[] {
				new Vector3(0.5f, 0.5f, 0f), new Vector3(-1f, 0.5f, 0f),
				new Vector3(-1f, 0.5f, 0f), new Vector3(0f, -0.5f, 0f),
				new Vector3(0f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f),
				new Vector3(0.5f, 0.5f, 0f), new Vector3(0.5f, -0.5f, 0f)
			};

			meshOutlines[3] = new Vector3[] {
				new Vector3(0.5f, 0.5f, 0f), new Vector3(0f, 0.5f, 0f),
				new Vector3(0.5f, -0.5f, 0f), new Vector3(0f, -0.5f, 0f),
				new Vector3(0.5f, 0.5f, 0f), new Vector3(0.5f, -0.5f, 0f),
				new Vector3(0f, 0.5f, 0f), new Vector3(0f, 0f, 0f),
				new Vector3(0f, 0f, 0f), new Vector3(-1f, 0f, 0f),
				new Vector3(0f, -0.5f, 0f), new Vector3(-1f, -0.5f, 0f),
				new Vector3(-1f, 0f, 0f), new Vector3(-1f, -0.5f, 0f)
			};

			meshOutlines[4] = new Vector3[] {
				new Vector3(0.5f, 0.5f, 0f), new Vector3(0f, 0.5f, 0f),
				new Vector3(0.5f, -0.5f, 0f), new Vector3(0f, -0.5f, 0f),
				new Vector3(0.5f, 0.5f, 0f), new Vector3(0.5f, -0.5f, 0f),
				new Vector3(0f, 0.5f, 0f), new Vector3(0f, 0f, 0f),
				new Vector3(0f, 0f, 0f), new Vector3(-1f, 0f, 0f),
				new Vector3(0f, -0.5f, 0f), new Vector3(-1f, -0.5f, 0f),
				new Vector3(-1f, 0f, 0f), new Vector3(-1f, -0.5f, 0f)
			};
		}

		mesh.renderer.enabled = Target != null;
	}

	private void Update()
	{
		// Recomputed every frame because Show depends on the global drag state.
		mesh.renderer.SetMaterialColor(Show ? Color.black : NodeUtils.GrayedOutColor);
		mesh.renderer.enabled = Target != null;
	}

	private void OnRenderObject()
	{
		// An attached connector shows its filled mesh, so the outline is drawn only while
		// unattached.
		if (Target != null) return;

		mesh.renderer.material.SetPass(0);
		GL.PushMatrix();
		// The outline points are local, so the object's localToWorldMatrix places and scales them.
		GL.MultMatrix(transform.localToWorldMatrix);
		GL.Begin(GL.LINES);
		foreach (var pos in meshOutlines[TypeToId(Type)])
		{
			GL.Vertex3(pos.x, pos.y, pos.z);
		}
		GL.End();
		GL.PopMatrix();
	}
}
