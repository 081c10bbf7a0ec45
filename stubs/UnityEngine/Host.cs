// Engine stand-in (not Unity): the host's part, what Unity's editor and player would do. It resets
// the engine, registers scenes in build order, steps frames, gives input, makes prefabs, sets
// Animator states, and keeps the log, opened URLs, the quit request, sounds and GUI for reading.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Host
	{
		public static float FrameTime = 1f / 60f;
		public static readonly List<string> Log = new List<string>();
		public static event Action<string> Logged;
		public static readonly List<string> OpenedUrls = new List<string>();
		public static readonly List<string> SoundsPlayed = new List<string>();
		public static readonly List<string> GuiDrawn = new List<string>();
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested;

		internal static void Write(string line)
		{
			Log.Add(line);
			if (Logged != null) Logged(line);
		}

		/// <summary>A fresh engine: no objects or scenes, time and input at rest, logs empty.</summary>
		public static void Reset()
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Random.InitState(1);
			Screen.width = 1280; Screen.height = 720;
			Application.loadedLevel = -1; Application.loadedLevelName = "";
			Log.Clear(); OpenedUrls.Clear(); SoundsPlayed.Clear(); GuiDrawn.Clear(); Errors.Clear();
			QuitRequested = false;
			Logged = null;
			FrameTime = 1f / 60f;
		}

		public static string PlayerPrefsPath { get { return PlayerPrefs.Path; } set { PlayerPrefs.Path = value; } }

		public static void RegisterScene(string name, Action build) { Engine.scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static string LoadedScene { get { return Application.loadedLevelName; } }
		/// <summary>Asks for the scene and runs the frame that loads it.</summary>
		public static void LoadScene(string name) { Application.LoadLevel(name); Step(); }
		/// <summary>Builds objects as a scene would: Awake and OnEnable run once all are built.</summary>
		public static void Build(Action build) { Engine.Build(build); }

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Frame(); }
		/// <summary>Runs frames until this many seconds of real (unscaled) time have passed.</summary>
		public static void RunFor(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			Step(Math.Max(1, frames));
		}

		/// <summary>Takes the object out of the scene; it stays whole and can be instantiated.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) { t.gameObject.inScene = false; GameObject.All.Remove(t.gameObject); }
			return go;
		}
		/// <summary>A new object that is a prefab from the start, so its scripts never wake.</summary>
		public static GameObject Prefab(string name) { return MakePrefab(new GameObject(name)); }


		public static void MouseDown(Vector2 position, int button = 0)
		{
			Input.mousePosition = position;
			Input.mouseHeld[button] = true; Input.mouseDown[button] = true;
		}
		public static void MouseUp(Vector2 position, int button = 0)
		{
			Input.mousePosition = position;
			Input.mouseHeld[button] = false; Input.mouseUp[button] = true;
		}
		/// <summary>A press in one frame and the release in the next.</summary>
		public static void Tap(Vector2 position) { MouseDown(position); Step(); MouseUp(position); Step(); }
		/// <summary>Where the camera sees the object: its collider's centre, else its position.</summary>
		public static Vector2 ScreenPointOf(Camera camera, GameObject target)
		{
			Collider c = target.GetComponent<Collider>();
			return camera.WorldToScreenPoint(c != null ? c.bounds.center : target.transform.position);
		}
		public static void TapOn(Camera camera, GameObject target) { Tap(ScreenPointOf(camera, target)); }

		public static void KeyDown(KeyCode key) { Input.keysHeld.Add(key); Input.keysDown.Add(key); }
		public static void KeyUp(KeyCode key) { Input.keysHeld.Remove(key); }
		public static void PressKey(KeyCode key) { KeyDown(key); Step(); KeyUp(key); Step(); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void ButtonDown(string name) { Input.buttonsHeld.Add(name); }
		public static void ButtonUp(string name) { Input.buttonsHeld.Remove(name); }
		public static void SetTouches(params Touch[] touches) { Input.touchList.Clear(); Input.touchList.AddRange(touches); }
		public static Touch NewTouch(Vector2 position, TouchPhase phase = TouchPhase.Began, Vector2 delta = default(Vector2))
		{
			return new Touch { position = position, phase = phase, deltaPosition = delta };
		}

		public static void PointerDown(GameObject target) { foreach (IPointerDownHandler h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(Pointer(target)); }
		public static void PointerUp(GameObject target) { foreach (IPointerUpHandler h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(Pointer(target)); }
		public static void PointerEnter(GameObject target) { foreach (IPointerEnterHandler h in target.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(Pointer(target)); }
		static PointerEventData Pointer(GameObject target) { return new PointerEventData(EventSystem.current) { pointerEnter = target, position = Input.mousePosition }; }
		/// <summary>A click on a UI button: its listeners run, as when a player taps it.</summary>
		public static void Click(UI.Button button) { if (button.enabled && button.interactable && button.gameObject.activeInHierarchy) button.onClick.Invoke(); }
		/// <summary>The next OnGUI pass sees a GUILayout button with this label as pressed.</summary>
		public static void PressGuiButton(string label) { GUI.pressed = label; }

		public static void SetAnimatorState(Animator animator, int layer, string tag, float normalizedTime = 0f, bool inTransition = false)
		{
			animator.states[layer] = new AnimatorStateInfo { tag = tag, normalizedTime = normalizedTime };
			animator.transitions[layer] = inTransition;
		}
	}
}
