// Engine stand-in (not Unity): the frame loop, scene loading, time, input, PlayerPrefs kept in a
// file, Random, Screen, Debug and Application. The host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static int building;
		internal static string pendingScene;
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static float fixedAccumulator;

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length > 0)) found = m;
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a script method by name; exceptions are logged as Unity does, and kept for the host.</summary>
		internal static object Call(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return null;
			return Invoke(b, m, arg);
		}
		static object Invoke(Component target, MethodInfo m, object arg)
		{
			object[] args = new object[0];
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible) arg = Convert.ChangeType(arg, pt);
				args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				Host.Errors.Add(e.InnerException);
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + target.GetType().Name + "." + m.Name);
				return null;
			}
		}

		internal static bool Deliver(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name);
				if (m == null) continue;
				any = true;
				object r = Invoke(c, m, value);
				if (r is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			}
			return any;
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				foreach (GameObject g in Subtree(c.gameObject)) yield return g;
		}
		internal static List<Behaviour> LiveBehaviours(GameObject root)
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in Subtree(root))
				foreach (Component c in go.components)
					if (c is Behaviour && ((Behaviour)c).isActiveAndEnabled) list.Add((Behaviour)c);
			return list;
		}

		internal static void ActivationChanged(GameObject root, List<Behaviour> before)
		{
			if (building > 0 || !root.inScene) return;
			List<Behaviour> after = LiveBehaviours(root);
			foreach (Behaviour b in before)
				if (!after.Contains(b) && b is MonoBehaviour)
				{
					MonoBehaviour mb = (MonoBehaviour)b;
					if (!mb.gameObject.activeInHierarchy) mb.StopAllCoroutines();
					Call(mb, "OnDisable");
				}
			foreach (GameObject go in Subtree(root))
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
					if (after.Contains(mb) && !before.Contains(mb) && mb.isActiveAndEnabled) Call(mb, "OnEnable");
				}
			}
		}
		internal static void Reparented(GameObject go, List<Behaviour> before)
		{
			Transform parent = go.transform.parent;
			if (parent != null && !parent.gameObject.inScene && go.inScene)
				foreach (GameObject g in Subtree(go)) { g.inScene = false; GameObject.All.Remove(g); }
			ActivationChanged(go, before);
		}
		internal static void EnabledChanged(Behaviour b, bool wasLive)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || building > 0 || !b.gameObject.inScene) return;
			bool live = b.isActiveAndEnabled;
			if (live && !wasLive) { if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); } Call(mb, "OnEnable"); }
			if (!live && wasLive) Call(mb, "OnDisable");
		}
		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || building > 0 || !c.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.isActiveAndEnabled) Call(mb, "OnEnable");
		}
		/// <summary>Brings an instantiated copy into the scene: Awake and OnEnable as Unity does.</summary>
		internal static void Entered(GameObject root)
		{
			List<GameObject> all = new List<GameObject>(Subtree(root));
			foreach (GameObject go in all) { go.inScene = true; GameObject.All.Add(go); }
			if (building == 0) AwakenAll(all);
		}
		internal static void AwakenAll(List<GameObject> objects)
		{
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.awoken) continue;
					mb.awoken = true;
					Call(mb, "Awake");
					if (mb.isActiveAndEnabled) Call(mb, "OnEnable");
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, t <= 0 ? -1 : Time.time + t));
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is MonoBehaviour) Retire((MonoBehaviour)c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			List<GameObject> all = new List<GameObject>(Subtree(go));
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour) Retire((MonoBehaviour)c);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (GameObject g in all)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				GameObject.All.Remove(g);
			}
		}
		static void Retire(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (mb.isActiveAndEnabled && mb.gameObject.inScene) Call(mb, "OnDisable");
			mb.StopAllCoroutines();
			if (mb.awoken) Call(mb, "OnDestroy");
		}

		internal static void Advance(Coroutine c)
		{
			c.waitUntil = -1; c.waitFor = null;
			c.lastFrame = Time.frameCount;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e)
			{
				Host.Errors.Add(e);
				Debug.LogError(e.GetType().Name + ": " + e.Message + " in coroutine of " + c.owner.GetType().Name);
				more = false;
			}
			if (!more) { c.done = true; c.owner.coroutines.Remove(c); return; }
			object y = c.routine.Current;
			if (y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) c.waitFor = (Coroutine)y;
			else if (y is IEnumerator) c.waitFor = c.owner.StartCoroutine((IEnumerator)y);
		}

		static List<MonoBehaviour> Scripts(bool liveOnly)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.All.ToArray())
			{
				if (liveOnly && !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is MonoBehaviour && (!liveOnly || ((MonoBehaviour)c).isActiveAndEnabled)) list.Add((MonoBehaviour)c);
			}
			return list;
		}
		static void Each(string method)
		{
			foreach (MonoBehaviour mb in Scripts(true))
				if (mb.started && mb.isActiveAndEnabled) Call(mb, method);
		}

		internal static void Frame()
		{
			if (pendingScene != null) LoadPending();
			Time.frameCount++;
			// Each frame advances by the fixed Host.FrameTime times timeScale, unlike Unity, where
			// the step is the measured real time since the last frame.
			Time.frameDelta = Host.FrameTime * Time.timeScale;
			Time.time += Time.frameDelta;
			Time.timeSinceLevelLoad += Time.frameDelta;

			foreach (MonoBehaviour mb in Scripts(true))
			{
				if (mb.started || !mb.isActiveAndEnabled) continue;
				mb.started = true;
				object r = Call(mb, "Start");
				if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
			}

			fixedAccumulator += Time.frameDelta;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Each("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}

			Each("Update");

			foreach (MonoBehaviour mb in Scripts(false))
			{
				if (mb.destroyed) continue;
				foreach (KeyValuePair<float, string> inv in mb.invokes.ToArray())
					if (inv.Key <= Time.time + 1e-5f && mb.invokes.Remove(inv)) Call(mb, inv.Value);
				foreach (Coroutine c in mb.coroutines.ToArray())
				{
					if (c.done || c.lastFrame == Time.frameCount) continue;
					if (c.waitUntil >= 0 && c.waitUntil > Time.time + 1e-5f) continue;
					if (c.waitFor != null && !c.waitFor.done) continue;
					Advance(c);
				}
			}

			foreach (GameObject go in GameObject.All.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) c.EngineUpdate();

			Each("LateUpdate");
			UnityEngine.GUI.BeginFrame();
			Each("OnGUI");
			UnityEngine.GUI.EndFrame();
			Input.EndFrame();

			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (d.Value <= Time.time + 1e-5f) { destroyQueue.Remove(d); DestroyNow(d.Key); }
		}

		static void LoadPending()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in GameObject.All.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			destroyQueue.Clear();
			Time.timeSinceLevelLoad = 0;
			Application.loadedLevelName = name;
			Application.loadedLevel = scenes.FindIndex(s => s.Key == name);
			Debug.Log("[scene] " + name + " loaded");
			KeyValuePair<string, Action> scene = scenes.Find(s => s.Key == name);
			if (scene.Value != null) Build(scene.Value);
		}

		internal static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0) AwakenAll(new List<GameObject>(GameObject.All));
		}

		internal static void Reset()
		{
			foreach (GameObject go in GameObject.All.ToArray())
				if (!go.destroyed && go.transform.parent == null)
					try { DestroyNow(go); } catch (Exception) { }
			GameObject.All.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			pendingScene = null;
			building = 0;
			fixedAccumulator = 0;
		}
	}

	public static class Time
	{
		internal static float frameDelta;
		internal static bool inFixedStep;
		public static float time { get; internal set; }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
		internal static void Reset()
		{
			time = frameDelta = timeSinceLevelLoad = 0;
			frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; inFixedStep = false;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static void LoadLevel(int index)
		{
			Engine.pendingScene = index >= 0 && index < Engine.scenes.Count ? Engine.scenes[index].Key : "#" + index;
		}
		/// <summary>
		/// Quitting only sets Host.QuitRequested and logs it; nothing stops, unlike a Unity player,
		/// which closes the application.
		/// </summary>
		public static void Quit() { Host.QuitRequested = true; Debug.Log("[quit] quit requested"); }
		/// <summary>
		/// The URL is only recorded in Host.OpenedUrls and logged, unlike Unity, which hands it to
		/// the system to open.
		/// </summary>
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Debug.Log("[url] " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Write(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) { Host.Write("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		/// <summary>
		/// Both DrawRay overloads draw nothing here, unlike Unity, which draws the line in the
		/// editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		internal static string path;
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(Path))
					foreach (string line in File.ReadAllLines(Path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return values;
			}
		}
		internal static string Path
		{
			get
			{
				if (path == null)
					path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "sniper-game", "playerprefs.txt");
				return path;
			}
			set { path = value; values = null; }
		}
		static void Set(string key, string value)
		{
			Values[key] = value;
			Debug.Log("[prefs] " + key + " = " + value);
			// Every Set writes the whole file at once, unlike Unity, which holds changes in memory
			// until Save is called or the application quits.
			Save();
		}
		public static void Save()
		{
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Values) lines.Add(p.Key + "\t" + p.Value);
			File.WriteAllLines(Path, lines);
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v; int r;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : defaultValue;
		}
	}

	public static class Random
	{
		/// <summary>
		/// The generator starts from the fixed seed 1, so every run draws the same numbers, unlike
		/// Unity, which seeds itself differently at each start.
		/// </summary>
		static System.Random rng = new System.Random(1);
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int Range(int min, int max) { return max > min ? min + rng.Next(max - min) : min; }
		/// <summary>
		/// NextDouble stays below 1, so max itself is never returned, unlike Unity's float Range,
		/// which includes both ends.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1) return v;
				}
			}
		}
		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		/// <summary>
		/// The screen is always reported as 1280 by 720, unlike Unity, which gives the real window
		/// or display size.
		/// </summary>
		static Screen() { width = 1280; height = 720; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		/// <summary>
		/// Input reads no device: these fields change only when the host sets them, unlike Unity,
		/// which reads the mouse, keyboard and touches.
		/// </summary>
		internal static bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		internal static HashSet<string> buttonsHeld = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static List<Touch> touchList = new List<Touch>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButton(int b) { return mouseHeld[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
		public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
		public static bool GetKey(KeyCode k) { return keysHeld.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
		public static bool GetButton(string name) { return buttonsHeld.Contains(name); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
			keysDown.Clear();
		}
		internal static void Reset()
		{
			EndFrame();
			for (int i = 0; i < 3; i++) mouseHeld[i] = false;
			keysHeld.Clear(); buttonsHeld.Clear(); axes.Clear(); touchList.Clear();
			mousePosition = Vector3.zero;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The wave controllers import this namespace but call nothing in it.</summary>
	public static class SceneManager { }
}
