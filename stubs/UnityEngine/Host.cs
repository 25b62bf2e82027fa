// Stand-in for the Unity engine: the host's part. Holds the scene, sends the scripts their
// messages (found by name, private ones too), runs the frame loop and coroutines, destroys
// objects at the end of the frame and loads the levels that the start registered.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly Dictionary<int, System.Action> levels = new Dictionary<int, System.Action>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		static int pendingLevel = -1;
		static float fixedTime;
		static bool inFrame, inEndOfFrame;

		// While set, new GameObjects are assets (prefabs): not in the scene and sent no messages.
		public static bool BuildingPrefabs;
		// Set while a level is built: Awake waits until the whole scene exists, as in Unity.
		public static bool Loading { get; private set; }
		public static float FrameTime = 1f / 60f;
		public static bool QuitRequested;
		// Exceptions thrown by scripts: logged and kept, and the loop goes on, as in Unity.
		public static readonly List<System.Exception> Errors = new List<System.Exception>();

		internal static void Register(GameObject go)
		{
			if (!go.isAsset)
				scene.Add(go);
		}

		internal static List<GameObject> Objects()
		{
			return scene.FindAll(go => !go.destroyed);
		}

		// Every live component of type T on an active object; Behaviours only when enabled.
		internal static List<T> Active<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Objects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
					if (c is T typed && !c.destroyed && (!(c is Behaviour b) || b.enabled))
						found.Add(typed);
			}
			return found;
		}

		// --- messages ---

		static MethodInfo FindMessage(System.Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (messages.TryGetValue(key, out MethodInfo found))
				return found;
			for (System.Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
			return messages[key] = found;
		}

		internal static void Call(MonoBehaviour mb, string message, object arg = null)
		{
			MethodInfo m = FindMessage(mb.GetType(), message);
			if (m == null)
				return;
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		static void Report(System.Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e.ToString());
		}

		internal static void Send(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
					Call(mb, message, arg);
		}

		// --- activation ---

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
			{
				mb.readyFrame = Time.frameCount + 1;
				Call(mb, "OnEnable");
			}
		}

		static void Subtree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform child in t)
				Subtree(child, list);
		}

		// Runs a change of activeSelf or of the parent, then sends Awake/OnEnable or OnDisable to
		// each object whose activeInHierarchy it changed.
		internal static void ChangeActivation(GameObject go, System.Action change)
		{
			List<GameObject> tree = new List<GameObject>();
			Subtree(go.transform, tree);
			bool[] before = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
			change();
			if (Loading)
				return;
			for (int i = 0; i < tree.Count; i++)
			{
				if (tree[i].activeInHierarchy == before[i])
					continue;
				foreach (Component c in tree[i].components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed)
						continue;
					if (before[i])
					{
						if (mb.awoken && mb.enabled)
							Call(mb, "OnDisable");
					}
					else
						Wake(mb);
				}
			}
		}

		internal static void ChangeEnabled(Behaviour b, System.Action change)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			bool live = mb != null && mb.awoken && b.gameObject.activeInHierarchy && !Loading;
			change();
			if (!live)
				return;
			if (b.enabled)
				Wake(mb);
			else
				Call(mb, "OnDisable");
		}

		// --- destruction ---

		internal static void QueueDestroy(Object obj, float time)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			// A Transform passed here destroys its whole GameObject; Unity instead refuses to
			// destroy a Transform and logs an error.
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				Subtree(go.transform, tree);
				foreach (GameObject g in tree)
					if (g.activeInHierarchy)
						foreach (Component c in g.components.ToArray())
							if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
								Call(mb, "OnDisable");
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken)
							Call(mb, "OnDestroy");
				go.transform.Detach();
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components)
						c.destroyed = true;
					scene.Remove(g);
				}
			}
			else if (obj is Transform t)
				DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled && mb.gameObject.activeInHierarchy)
						Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		// --- levels ---

		public static void RegisterLevel(int index, System.Action build)
		{
			levels[index] = build;
		}

		public static void LoadLevel(int index)
		{
			if (inFrame)
				pendingLevel = index;
			else
				DoLoad(index);
		}

		static void DoLoad(int index)
		{
			foreach (GameObject go in Objects())
				if (go.transform.parent == null)
					DestroyNow(go);
			Application.loadedLevel = index;
			Loading = true;
			try
			{
				levels[index]();
			}
			finally
			{
				Loading = false;
			}
			foreach (GameObject go in Objects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && !mb.destroyed)
							Wake(mb);
		}

		// --- the frame loop ---

		static List<MonoBehaviour> Ready()
		{
			return Active<MonoBehaviour>().FindAll(mb => mb.started && mb.readyFrame <= Time.frameCount);
		}

		static void SendAll(List<MonoBehaviour> targets, string message)
		{
			foreach (MonoBehaviour mb in targets)
				if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && mb.readyFrame <= Time.frameCount)
					Call(mb, message);
		}

		public static void Frame()
		{
			inFrame = true;
			Time.frameCount++;
			// deltaTime and smoothDeltaTime are set to the fixed FrameTime every frame, so game
			// time advances by exactly FrameTime per frame; Unity measures them from real elapsed
			// time.
			Time.deltaTime = FrameTime;
			Time.smoothDeltaTime = FrameTime;
			Time.time += FrameTime;
			Input.BeginFrame();

			foreach (MonoBehaviour mb in Active<MonoBehaviour>())
				if (!mb.started && mb.readyFrame <= Time.frameCount && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					Call(mb, "Start");
				}

			// Who is ready is settled for the frame once the Starts have run: a behaviour woken or
			// enabled later in the frame waits for the next (SendAll checks readyFrame again).
			List<MonoBehaviour> ready = Ready();

			// During the physics steps time reads as the step's own, as in Unity.
			float frameTime = Time.time;
			while (fixedTime + Time.fixedDeltaTime <= frameTime + 1e-5f)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.time = fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				SendAll(ready, "FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.time = frameTime;
			Time.deltaTime = FrameTime;

			SendAll(ready, "Update");
			RunCoroutines();
			SendAll(ready, "LateUpdate");

			foreach (Camera cam in Active<Camera>())
			{
				List<MonoBehaviour> onCamera = ready.FindAll(mb => mb.gameObject == cam.gameObject);
				SendAll(onCamera, "OnPreCull");
				SendAll(onCamera, "OnPreRender");
				SendAll(ready, "OnRenderObject");
				SendAll(onCamera, "OnPostRender");
			}

			GUI.BeginFrame();
			// OnGUI runs once per frame here; Unity calls it at least twice a frame, once per GUI
			// event such as layout and repaint.
			SendAll(ready, "OnGUI");

			inEndOfFrame = true;
			RunCoroutines();
			inEndOfFrame = false;

			// Queued destructions run after the render messages, OnGUI and the end-of-frame
			// coroutines; Unity carries them out after the Update loop but before rendering.
			for (int i = 0; i < destroyQueue.Count; i++)
				if (destroyQueue[i].Value <= Time.time + 1e-5f)
				{
					Object obj = destroyQueue[i].Key;
					destroyQueue.RemoveAt(i--);
					DestroyNow(obj);
				}

			inFrame = false;
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				DoLoad(level);
			}
		}

		// Runs frames until that much game time has passed or Application.Quit was called.
		public static void Run(float seconds, System.Action<int> eachFrame = null)
		{
			float end = Time.time + seconds;
			QuitRequested = false;
			while (Time.time + FrameTime / 2f < end && !QuitRequested)
			{
				Frame();
				if (eachFrame != null)
					eachFrame(Time.frameCount);
			}
		}

		// Destroys everything and forgets the levels, resources, input, time and errors.
		public static void Reset()
		{
			foreach (GameObject go in Objects())
				if (go.transform.parent == null)
					DestroyNow(go);
			scene.Clear();
			levels.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			Errors.Clear();
			Application.OpenedURLs.Clear();
			Application.loadedLevel = 0;
			pendingLevel = -1;
			fixedTime = 0f;
			Time.time = 0f;
			Time.frameCount = 0;
			QuitRequested = false;
			BuildingPrefabs = false;
			Resources.Clear();
			PlayerPrefs.Reset();
			Input.Reset();
			GUI.BeginFrame();
		}

		// --- coroutines ---

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			Advance(co);
			if (!co.done)
				coroutines.Add(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (System.Exception e)
			{
				Report(e);
				more = false;
			}
			co.done = !more;
			if (co.done)
				return;
			// Any yielded value other than a Coroutine, WaitForEndOfFrame or WaitForSeconds
			// resumes the next frame, between Update and LateUpdate; Unity resumes a yielded
			// WaitForFixedUpdate after the physics step instead.
			object yielded = co.routine.Current;
			co.waitingFor = yielded as Coroutine;
			co.atEndOfFrame = yielded is WaitForEndOfFrame;
			co.resumeTime = yielded is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
			co.resumeFrame = co.atEndOfFrame && inFrame && !inEndOfFrame ? Time.frameCount : Time.frameCount + 1;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.atEndOfFrame != inEndOfFrame)
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
					co.done = true;
				else if (co.waitingFor != null ? co.waitingFor.done : co.resumeFrame <= Time.frameCount && Time.time + 1e-5f >= co.resumeTime)
					Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
		}
	}
}
