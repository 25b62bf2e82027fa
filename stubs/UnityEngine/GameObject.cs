// Stand-in for the Unity engine: a scene object holding a Transform and other components.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Cube and Quad exist here among Unity's primitive types; Sphere, Capsule, Cylinder and
	/// Plane are absent.
	/// </summary>
	public enum PrimitiveType { Cube, Quad }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active = true;

		/// <summary>
		/// Any string may be set as a tag here, while Unity throws when the tag is not defined in
		/// its tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public Transform transform { get; private set; }

		public GameObject() : this("GameObject") { }

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Host.BuildingPrefabs;
			transform = (Transform)AddRaw(typeof(Transform));
			Host.Register(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				return !destroyed && !isAsset && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (active != value)
				Host.ChangeActivation(this, () => active = value);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found) where T : Component
		{
			if (!t.gameObject.activeInHierarchy && !t.gameObject.isAsset)
				return;
			foreach (Component c in t.gameObject.components)
				if (!c.destroyed && c is T typed)
					found.Add(typed);
			foreach (Transform child in t)
				Collect(child, found);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(System.Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.Needed) == null)
					AddComponent(r.Needed);
			Component c = AddRaw(type);
			Copier.FillSerializable(c);
			if (c is MonoBehaviour mb && activeInHierarchy && !Host.Loading)
				Host.Wake(mb);
			return c;
		}

		// Calls the method of that name on every script of the object (collision and trigger messages).
		internal void Send(string message, object arg = null)
		{
			Host.Send(this, message, arg);
		}

		internal Component AddRaw(System.Type type)
		{
			Component c = (Component)System.Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			Mesh mesh = type == PrimitiveType.Quad ? Mesh.CreateQuad() : Mesh.CreateCube();
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			go.AddComponent<MeshRenderer>();
			if (type == PrimitiveType.Quad)
				go.AddComponent<MeshCollider>().sharedMesh = mesh;
			else
				go.AddComponent<BoxCollider>();
			return go;
		}

		// A name, or a path "A/B" from a root object.
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in Host.Objects())
			{
				if (go.name != parts[0] || !go.activeInHierarchy || (parts.Length > 1 && go.transform.parent != null))
					continue;
				if (parts.Length == 1)
					return go;
				Transform t = go.transform.FindChild(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, while Unity throws.
			return Host.Objects().FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}
}
