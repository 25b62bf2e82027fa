/*
 * Draws one node on a NodeScreen, found on the Screen transform. Start looks up the model,
 * controller and the Text, Lock and Highlight children. A node created from a resource registers
 * its renderers with the screen at once and counts as placed. Any other node has its parent eased
 * toward the local origin each Update, with materials set using uv (10, 10), and registers once it
 * arrives. Update also copies the model's text, and OnRenderObject outlines a unit square in local
 * space.
 */
using UnityEngine;

public class NodeView : MonoBehaviour {
	private TextMesh text;
	private Transform screen;
	private Transform padlock;
	private Transform highlight;
	private NodeModel model;
	private NodeController ctrl;
	private NodeScreen context;
	private bool addedToRenderList;
	private Renderer[] renderers;

	public Transform Screen {
		get { return screen; }
		set { screen = value; }
	}
	
	// Use this for initialization
	void Start() {
		// Screen must be assigned before Start; otherwise the node falls back to its own
		// transform.
		if (screen == null) {
			screen = transform;
			Debug.LogError("NodeView: has no screen area defined.", transform);
		}
		
		model = GetComponent<NodeModel>();
		ctrl = GetComponent<NodeController>();
		text = transform.FindChild("Text").GetComponent<TextMesh>();
		padlock = transform.FindChild("Lock");
		highlight = transform.FindChild("Highlight");

		// The order here fixes the slot passed to the screen: 1 for the body, 2 for the text, 3
		// for the lock, 4 for the highlight.
		renderers = new Renderer[] {
			renderer,
			text.renderer,
			padlock.renderer,
			highlight.renderer
		};	

		context = screen.GetComponent<NodeScreen>();

		if (model.ImplNode.CreatedFromResource) {
			for (int i = 0; i < renderers.Length; i++) {
				context.AddItem(renderers[i], i + 1);
			}
			
			addedToRenderList = true;
			
			ctrl.Placed = true;
		} else {
			Vector2 uv = Vector2.one * 10;
			for (int i = 0; i < renderers.Length; i++) {
				context.SetMaterial(renderers[i], i + 1, uv);
			}
		}
	}
	
	// Update is called once per frame
	void Update() {
		text.text = model.Text;
		
		if (!ctrl.Placed) {
			// At 60 fps the factor is about 0.13, so each frame covers roughly an eighth of the
			// distance that remains.
			float delta = Time.deltaTime * 8;
			
			transform.parent.localPosition = Vector3.Lerp(transform.parent.localPosition, Vector3.zero, delta);
			
			// Unity's Vector3 equality allows a tiny tolerance, so the ever-shrinking lerp does
			// reach this.
			if (transform.parent.localPosition == Vector3.zero) {
				ctrl.Placed = true;
			}
			
			Vector2 uv = Vector2.one * 10;
			for (int i = 0; i < renderers.Length; i++) {
				context.SetMaterial(renderers[i], i + 1, uv);
			}
		} else if (!addedToRenderList) {
			for (int i = 0; i < renderers.Length; i++) {
				context.AddItem(renderers[i], i + 1);
			}

			addedToRenderList = true;
		}
	}
	
	void OnRenderObject() {
		renderer.material.SetPass(0);
		
		GL.PushMatrix();
		GL.MultMatrix(transform.localToWorldMatrix);
		GL.Begin(GL.LINES);
		// Four vertex pairs give the top, bottom, right and left edges of a square centred on the
		// origin.
		GL.Vertex3(0.5f, 0.5f, 0);
		GL.Vertex3(-0.5f, 0.5f, 0);
		GL.Vertex3(0.5f, -0.5f, 0);
		GL.Vertex3(-0.5f, -0.5f, 0);
		GL.Vertex3(0.5f, 0.5f, 0);
		GL.Vertex3(0.5f, -0.5f, 0);
		GL.Vertex3(-0.5f, 0.5f, 0);
		GL.Vertex3(-0.5f, -0.5f, 0);
		GL.End();
		GL.PopMatrix();
	}
}
