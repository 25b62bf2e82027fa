// Stand-in for the Unity engine: renderers, materials, meshes, textures, GL, gizmos, rendering settings,
// frustum tests and layers. Written from the game's callers; draws nothing, keeps what is set.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		// The first read gives this renderer its own copy of the shared material, as in Unity.
		public Material material
		{
			get
			{
				if (sharedMaterial == null || sharedMaterial.owner != this)
				{
					Material copy = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
					copy.name = (sharedMaterial != null ? sharedMaterial.name : "Default") + " (Instance)";
					copy.owner = this;
					sharedMaterial = copy;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		// World box of the object's text (TextMesh) or of its MeshFilter's mesh.
		public Bounds bounds
		{
			get
			{
				TextMesh text = GetComponent<TextMesh>();
				if (text != null)
					return ToWorld(text.LocalBounds());
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter != null && filter.sharedMesh != null)
					return ToWorld(filter.sharedMesh.bounds);
				return new Bounds(transform.position, Vector3.zero);
			}
		}

		Bounds ToWorld(Bounds local)
		{
			Vector3 e = local.extents;
			Bounds world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				world.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
			return world;
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		/// <summary>
		/// Reading mesh gives the shared mesh itself, so edits reach every filter that shares it;
		/// Unity's MeshFilter.mesh gives the filter its own copy on first read.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	// Stores every value set on it; a colour never set reads white.
	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = 2000;
		internal Renderer owner;
		Dictionary<string, object> values = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			values = new Dictionary<string, object>(source.values);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", Vector2.one); } set { values["_MainTex_Scale"] = value; } }
		public Vector2 mainTextureOffset { set { values["_MainTex_Offset"] = value; } }

		public void SetColor(string propertyName, Color value) { values[propertyName] = value; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { values[propertyName] = value; }
		public void SetVector(string propertyName, Vector4 value) { values[propertyName] = value; }
		public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }
		public void SetTexture(string propertyName, Texture value) { values[propertyName] = value; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetMatrix(string propertyName, Matrix4x4 value) { values[propertyName] = value; }
		/// <summary>
		/// Always reports success and sets up nothing; Unity's SetPass activates the shader pass
		/// for later GL drawing and can return false.
		/// </summary>
		public bool SetPass(int pass) { return true; }

		T Get<T>(string propertyName, T fallback)
		{
			return values.TryGetValue(propertyName, out object v) && v is T t ? t : fallback;
		}
	}

	public class Shader : Object
	{
		public static int globalMaximumLOD = int.MaxValue;
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public enum RenderTextureFormat { ARGB32, ARGBFloat }

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		/// <summary>
		/// Depth and format are dropped; Unity's RenderTexture keeps them as its depth and format.
		/// </summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Each call makes a new texture and ReleaseTemporary does nothing; Unity hands out
		/// textures from a pool and takes them back on release.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height)
		{
			return new RenderTexture(width, height, 0, RenderTextureFormat.ARGB32);
		}

		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		/// <summary>
		/// A plain field with no check; Unity rejects triangle indices that point past the vertex
		/// count when they are set.
		/// </summary>
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Bounds bounds;

		// Setting the vertices recomputes the bounds.
		public Vector3[] vertices
		{
			// Gives the stored array itself, so writing into it changes the mesh without
			// recomputing the bounds; Unity's getter returns a copy.
			get { return vertexArray; }
			set
			{
				vertexArray = value;
				RecalculateBounds();
			}
		}

		public void RecalculateBounds()
		{
			bounds = new Bounds(vertexArray.Length > 0 ? vertexArray[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in vertexArray)
				bounds.Encapsulate(v);
		}

		// Each vertex gets the normalized sum of its triangles' normals.
		public void RecalculateNormals()
		{
			Vector3[] sum = new Vector3[vertexArray.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 n = Vector3.Cross(vertexArray[b] - vertexArray[a], vertexArray[c] - vertexArray[a]);
				sum[a] += n;
				sum[b] += n;
				sum[c] += n;
			}
			for (int i = 0; i < sum.Length; i++)
				sum[i] = sum[i].normalized;
			normals = sum;
		}

		// One mesh of all the parts, each moved by its matrix.
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> verts = new List<Vector3>(), norms = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>(), uvs2 = new List<Vector2>();
			List<int> tris = new List<int>();
			foreach (CombineInstance part in combine)
			{
				Mesh m = part.mesh;
				if (m == null)
					continue;
				int first = verts.Count;
				for (int i = 0; i < m.vertexArray.Length; i++)
				{
					verts.Add(part.transform.MultiplyPoint3x4(m.vertexArray[i]));
					norms.Add(i < m.normals.Length ? part.transform.MultiplyVector(m.normals[i]).normalized : Vector3.zero);
					uvs.Add(i < m.uv.Length ? m.uv[i] : Vector2.zero);
					uvs2.Add(i < m.uv2.Length ? m.uv2[i] : Vector2.zero);
				}
				foreach (int t in m.triangles)
					tris.Add(first + t);
			}
			vertices = verts.ToArray();
			normals = norms.ToArray();
			uv = uvs.ToArray();
			uv2 = uvs2.ToArray();
			triangles = tris.ToArray();
		}

		// A unit cube centred on the origin: four vertices a face, uv 0..1 on each face and uv2 a
		// 3 by 2 atlas of the faces.
		public static Mesh CreateCube()
		{
			return Build("Cube", 0.5f, Vector3.forward, Vector3.back, Vector3.up, Vector3.down, Vector3.right, Vector3.left);
		}

		// 1 by 1 in the XY plane, facing -Z.
		public static Mesh CreateQuad()
		{
			return Build("Quad", 0f, Vector3.back);
		}

		// Faces are wound clockwise seen from the side their normal points to, as Unity draws them.
		static Mesh Build(string name, float offset, params Vector3[] faces)
		{
			List<Vector3> verts = new List<Vector3>(), norms = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>(), uvs2 = new List<Vector2>();
			List<int> tris = new List<int>();
			Vector2[] corners = { new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f) };
			for (int f = 0; f < faces.Length; f++)
			{
				Vector3 n = faces[f];
				Vector3 v = Mathf.Abs(n.y) > 0.5f ? Vector3.forward : Vector3.up;
				Vector3 u = Vector3.Cross(n, v);
				int first = verts.Count;
				foreach (Vector2 c in corners)
				{
					verts.Add(n * offset + u * (c.x - 0.5f) + v * (c.y - 0.5f));
					norms.Add(n);
					uvs.Add(c);
					uvs2.Add(faces.Length == 1 ? c : new Vector2((f % 3 + c.x) / 3f, (f / 3 + c.y) / 2f));
				}
				tris.AddRange(new int[] { first, first + 1, first + 2, first, first + 2, first + 3 });
			}
			Mesh mesh = new Mesh();
			mesh.name = name;
			mesh.vertices = verts.ToArray();
			mesh.normals = norms.ToArray();
			mesh.uv = uvs.ToArray();
			mesh.uv2 = uvs2.ToArray();
			mesh.triangles = tris.ToArray();
			return mesh;
		}
	}

	// Draws nothing.
	public static class GL
	{
		public const int LINES = 1;
		public const int QUADS = 7;

		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Color(Color c) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	// Draws nothing.
	public static class Gizmos
	{
		/// <summary>
		/// Starts as the all-zero colour; Unity's Gizmos.color starts white.
		/// </summary>
		public static Color color;

		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class QualitySettings
	{
		public static int pixelLightCount = 4;
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class GeometryUtility
	{
		// Gribb-Hartmann: from the rows of projection * worldToCamera, the planes left, right,
		// bottom, top, near and far, normals pointing into the frustum.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Matrix4x4 m = camera.projectionMatrix * camera.worldToCameraMatrix;
			Vector4 r0 = m.GetRow(0), r1 = m.GetRow(1), r2 = m.GetRow(2), r3 = m.GetRow(3);
			Vector4[] rows = { r3 + r0, r3 - r0, r3 + r1, r3 - r1, r3 + r2, r3 - r2 };
			Plane[] planes = new Plane[6];
			for (int i = 0; i < 6; i++)
			{
				float length = new Vector3(rows[i].x, rows[i].y, rows[i].z).magnitude;
				planes[i] = new Plane(new Vector3(rows[i].x, rows[i].y, rows[i].z) / length, rows[i].w / length);
			}
			return planes;
		}

		// False only when the box lies wholly behind one of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane p in planes)
			{
				Vector3 n = p.normal;
				if (p.GetDistanceToPoint(c) + e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z) < 0f)
					return false;
			}
			return true;
		}
	}

	// Unity's builtin layers and the project's "Triggers" (8).
	public struct LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Triggers" };

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		public static int NameToLayer(string layerName)
		{
			// Only the names in the table are known, and a null or empty name gives -1 before the
			// blank slots could match; Unity looks names up in the project's 32 layer slots.
			return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(layers, layerName);
		}
	}
}
