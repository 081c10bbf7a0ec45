// Engine stand-in (not Unity): UI holders (Text, Image, RawImage, Button, Toggle, Canvas), the
// pointer interfaces and events, and immediate-mode GUI that keeps what was drawn for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUILayoutOption { }

	public static class GUI
	{
		internal static string pressed;
		public static Color color = Color.white;
		public static int depth;
		internal static void BeginFrame() { Host.GuiDrawn.Clear(); }
		internal static void EndFrame() { pressed = null; }
		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			Host.GuiDrawn.Add("Texture: " + (image != null ? image.name : "null") + " " + position);
		}
		public static void Label(Rect position, string text) { Host.GuiDrawn.Add("Label: " + text); }
		/// <summary>
		/// The rectangle is ignored: the button reports a press whenever GUI.pressed equals its
		/// text, so buttons sharing a label all report it, unlike Unity, which checks for a click
		/// inside the rectangle.
		/// </summary>
		public static bool Button(Rect position, string text) { return GUILayout.Button(text); }
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { Host.GuiDrawn.Add("Label: " + text); }
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			Host.GuiDrawn.Add("Button: " + text);
			return GUI.pressed == text;
		}
		/// <summary>
		/// Layout groups do nothing here, so unlike Unity no controls get arranged.
		/// </summary>
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current { get; set; }
	}
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
		public GameObject pointerEnter { get; set; }
	}
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}
	public class Text : Graphic
	{
		public string text = "";
	}
	public class RawImage : Graphic
	{
		public Texture texture;
	}
	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public enum Origin360 { Bottom, Right, Top, Left }
		public Sprite overrideSprite;
		public Type type;
		public FillMethod fillMethod;
		public int fillOrigin;
		public float fillAmount = 1f;
	}
	public class Selectable : Behaviour { public bool interactable = true; }
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEngine.Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		internal override void ResetEngineState() { onClick = new ButtonClickedEvent(); }
	}
}
