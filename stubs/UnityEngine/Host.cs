// Stands in for the Unity player (not a Unity name): scenes, the frame loop, messages and input for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float due; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool building, pendingQuit;
		internal static int pendingScene = -1;

		// Game folder: Resources.Load reads <DataPath>/Resources/<path>.json or .txt.
		public static string DataPath { get; set; } = AppContext.BaseDirectory;
		// What the stand-ins recorded: "scene 5 loaded", "url ...", "music <clip>", "quit" ...
		public static readonly List<string> Records = new List<string>();
		// One line per exception thrown by a message, a coroutine, an Invoke or an event, and per logged error (also written to Console.Error).
		public static readonly List<string> Errors = new List<string>();
		public static int Scene { get; private set; } = -1;
		public static bool HasQuit { get; private set; }

		// Input of the next frame; the mouse position stays until changed.
		public static Vector3 MousePosition { get { return Input.mousePositionValue; } set { Input.mousePositionValue = value; } }
		public static Vector2 MouseScroll { get { return Input.next.scroll; } set { Input.next.scroll = value; } }
		public static void Press(KeyCode key) { Input.next.keys.Add(key); }
		public static void PressButton(string buttonName) { Input.next.buttons.Add(buttonName); }
		public static void SetAxis(string axisName, float value) { Input.next.axes[axisName] = value; }
		public static void MouseButton(int button) { Input.next.mouse.Add(button); }

		public static void RegisterScene(int buildIndex, Action builder) { scenes[buildIndex] = builder; }

		// Unloads the scene (objects kept by DontDestroyOnLoad and prefabs stay), builds scene buildIndex,
		// then sends Awake/OnEnable to every active component in creation order.
		public static void LoadScene(int buildIndex)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentValue == null && !go.dontDestroy && !go.prefab) DestroyNow(go);
			Purge();
			building = true;
			try { scenes[buildIndex](); }
			finally { building = false; }
			Scene = buildIndex;
			Records.Add("scene " + buildIndex + " loaded");
			foreach (Component c in comps.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
		}

		// Marks a root as an asset: no messages, not in the scene, survives scene loads.
		public static GameObject MakePrefab(GameObject root)
		{
			root.prefab = true;
			foreach (GameObject g in Subtree(root))
				foreach (Component c in g.components) if (c is MonoBehaviour mb) { mb.onEnabled = false; StopCoroutines(mb); }
			return root;
		}

		public static void Frame(float dt = 1f / 60)
		{
			if (HasQuit) return;
			Time.deltaTime = dt;
			Time.fixedDeltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			Input.NextFrame();
			Component[] all = comps.ToArray();
			foreach (Component c in all)
				if (c is MonoBehaviour mb && Running(mb) && !mb.started) { mb.started = true; Send(mb, "Start"); }
			Broadcast(all, "FixedUpdate");
			Broadcast(all, "Update");
			foreach (Invocation inv in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
			{
				// One cancelled by an earlier one of this frame does not run.
				if (!invokes.Remove(inv)) continue;
				if (!Object.IsNull(inv.owner) && !Send(inv.owner, inv.method))
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (Object.IsNull(c.owner) || !c.owner.go.activeInHierarchy) c.done = true;
				else if (Time.frameCount >= c.resumeFrame && (c.waitFor == null || c.waitFor.done)) Resume(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Component c in all) if (c is Animator a && !a.destroyed) a.Advance(dt);
			Broadcast(all, "LateUpdate");
			Broadcast(all, "OnGUI");
			EndOfFrame();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * 60); i > 0 && !HasQuit; i--) Frame();
		}

		// The player closes the game: OnApplicationQuit, PlayerPrefs saved, then every object destroyed.
		public static void Quit()
		{
			if (HasQuit) return;
			foreach (Component c in comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
			HasQuit = true;
			Records.Add("quit");
			foreach (GameObject go in objects.ToArray()) if (go.transform.parentValue == null && !go.prefab) DestroyNow(go);
			Purge();
		}

		// For tests: forgets every object (no messages), time, input, records and host settings.
		public static void Reset()
		{
			foreach (GameObject go in objects) go.destroyed = true;
			foreach (Component c in comps) c.destroyed = true;
			objects.Clear();
			comps.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			building = pendingQuit = HasQuit = false;
			pendingScene = Scene = -1;
			Time.time = Time.deltaTime = 0;
			Time.frameCount = 0;
			Input.Reset();
			Records.Clear();
			Errors.Clear();
			Application.isEditor = Application.isMobilePlatform = false;
			QualitySettings.SetQualityLevel(3);
			Screen.SetResolution(1920, 1080, true);
			PlayerPrefs.Forget();
		}

		static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.onEnabled; }

		static void Broadcast(Component[] all, string method)
		{
			foreach (Component c in all) if (c is MonoBehaviour mb && Running(mb) && mb.started) Send(mb, method);
		}

		// Awake the first time the object is active, then OnEnable/OnDisable as it becomes active and enabled or not.
		internal static void Refresh(MonoBehaviour mb)
		{
			if (building || mb.destroyed || mb.go == null || mb.go.IsPrefab) return;
			if (mb.go.activeInHierarchy && !mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
			bool active = !mb.destroyed && mb.go.activeInHierarchy;
			if (active && mb.enabled && !mb.onEnabled) { mb.onEnabled = true; Send(mb, "OnEnable"); }
			else if (!(active && mb.enabled) && mb.onEnabled)
			{
				mb.onEnabled = false;
				if (!active) StopCoroutines(mb);
				Send(mb, "OnDisable");
			}
		}

		internal static void Propagate(GameObject go)
		{
			foreach (GameObject g in Subtree(go))
				foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
		}

		static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++) foreach (Transform t in list[i].transform.children) list.Add(t.go);
			return list;
		}

		static void StopCoroutines(MonoBehaviour mb) { foreach (Coroutine c in coroutines) if (ReferenceEquals(c.owner, mb)) c.done = true; }

		// A coroutine waiting on one that ends goes on in the same frame.
		static void Resume(Coroutine c)
		{
			Step(c);
			if (c.done) foreach (Coroutine w in coroutines.ToArray()) if (w.waitFor == c && !w.done) Resume(w);
		}

		internal static void Step(Coroutine c)
		{
			c.waitFor = null;
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				Log(e, c.owner, "coroutine");
				c.done = true;
				return;
			}
			c.waitFor = c.routine.Current as Coroutine;
			c.resumeFrame = Time.frameCount + 1;
		}

		// Calls a parameterless method found by name (non-public and inherited ones too); false when there is none.
		internal static bool Send(object target, string method)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, method), out MethodInfo m))
			{
				for (Type t = type; m == null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(type, method)] = m;
			}
			if (m == null) return false;
			try
			{
				if (m.Invoke(target, null) is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e)
			{
				Log(e.InnerException, target, method);
			}
			return true;
		}

		internal static void Log(Exception e, object target, string method)
		{
			string at = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
			Error(e.GetType().Name + ": " + e.Message + (target == null ? "" : " (" + target.GetType().Name + "." + method + ")") + at);
		}

		internal static void Error(string line)
		{
			Errors.Add(line);
			Console.Error.WriteLine(line);
		}

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			Purge();
			if (pendingQuit) Quit();
			else if (pendingScene >= 0)
			{
				int n = pendingScene;
				pendingScene = -1;
				LoadScene(n);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				List<GameObject> all = Subtree(go);
				foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb) Kill(mb);
				foreach (GameObject g in all)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
				Transform t = go.transform;
				if (t.parentValue != null) t.parentValue.children.Remove(t);
				t.parentValue = null;
			}
			else if (o is Transform)
				Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component comp)
			{
				if (comp is MonoBehaviour mb) Kill(mb);
				comp.destroyed = true;
				comp.go.components.Remove(comp);
			}
			else
				o.destroyed = true;
		}

		static void Kill(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
			StopCoroutines(mb);
			if (mb.awoken) Send(mb, "OnDestroy");
		}

		static void Purge()
		{
			objects.RemoveAll(g => g.destroyed);
			comps.RemoveAll(c => c.destroyed);
		}
	}
}
