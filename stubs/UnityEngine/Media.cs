// Engine stand-in (not Unity): legacy Animation, the Animator (parameters kept, states set by the
// host as no controller asset exists), audio that records what played, renderers, materials,
// meshes, text meshes, GUI textures, sprites and textures as plain holders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		string playing;
		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>
		/// Any non-null name counts as playing here, whereas Unity's Animation returns false for a
		/// name that has no clip in the component.
		/// </summary>
		public bool Play(string animation)
		{
			if (animation == null) return false;
			playing = animation;
			return true;
		}
		/// <summary>
		/// The switch happens at once and fadeLength is ignored, unlike Unity, which blends to the
		/// new clip over that many seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public bool IsPlaying(string name) { return playing == name; }
		public bool isPlaying { get { return playing != null; } }
	}

	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public struct AnimatorStateInfo
	{
		internal string tag;
		public float normalizedTime { get; internal set; }
		public int tagHash { get { return Animator.StringToHash(tag ?? ""); } }
	}

	public class Animator : Behaviour
	{
		Dictionary<int, float> floats = new Dictionary<int, float>();
		Dictionary<int, int> ints = new Dictionary<int, int>();
		Dictionary<int, bool> bools = new Dictionary<int, bool>();
		internal Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
		internal Dictionary<int, bool> transitions = new Dictionary<int, bool>();
		internal Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
		internal Dictionary<AvatarIKGoal, Quaternion> ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
		internal Dictionary<AvatarIKGoal, float> ikWeights = new Dictionary<AvatarIKGoal, float>();
		public float lookAtWeight { get; private set; }
		public Vector3 lookAtPosition { get; private set; }

		internal override void ResetEngineState()
		{
			floats = new Dictionary<int, float>(floats); ints = new Dictionary<int, int>(ints); bools = new Dictionary<int, bool>(bools);
			states = new Dictionary<int, AnimatorStateInfo>(); transitions = new Dictionary<int, bool>();
			ikPositions = new Dictionary<AvatarIKGoal, Vector3>(); ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
			ikWeights = new Dictionary<AvatarIKGoal, float>();
		}

		/// <summary>CRC-32 of the name, so the same name always gives the same hash.</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (char ch in name)
			{
				crc ^= (byte)ch;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { floats[id] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime)
		{
			float current = GetFloat(name);
			SetFloat(name, dampTime <= 0 ? value : current + (value - current) * Mathf.Clamp01(deltaTime / dampTime));
		}
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }
		public void SetInteger(string name, int value) { ints[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { int v; return ints.TryGetValue(id, out v) ? v : 0; }
		public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool v; return bools.TryGetValue(id, out v) && v; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo s;
			return states.TryGetValue(layerIndex, out s) ? s : new AnimatorStateInfo();
		}
		public bool IsInTransition(int layerIndex) { bool t; return transitions.TryGetValue(layerIndex, out t) && t; }

		public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
		public void SetLookAtPosition(Vector3 position) { lookAtPosition = position; }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { ikPositions[goal] = position; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) { ikRotations[goal] = rotation; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikWeights[goal] = value; }
		/// <summary>
		/// This stub has an empty body, so rotation weights are dropped, unlike Unity, which
		/// applies them to the IK goal.
		/// </summary>
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
		public Vector3 GetIKPosition(AvatarIKGoal goal) { Vector3 p; return ikPositions.TryGetValue(goal, out p) ? p : Vector3.zero; }

		/// <summary>The IK pass: scripts on the object get OnAnimatorIK for the base layer each frame.</summary>
		internal override void EngineUpdate()
		{
			// This is sent every frame while the component is enabled, whereas Unity calls
			// OnAnimatorIK only for layers whose IK pass is on in the controller.
			if (enabled) gameObject.SendMessage("OnAnimatorIK", 0, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float maxDistance = 500f;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			if (clip == null) return;
			// No sound is made, and isPlaying stays true until Stop or Pause, unlike Unity, where
			// it turns false when a non-looping clip ends.
			isPlaying = true;
			Host.SoundsPlayed.Add(clip.name);
		}
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) Host.SoundsPlayed.Add(c.name); }
	}

	public class Shader : Object
	{
		/// <summary>
		/// An unknown name still gives a new shader, unlike Unity, which returns null when no
		/// shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }
		public Material(Material source) { name = source.name; color = source.color; shader = source.shader; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];
		internal override void ResetEngineState() { mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m)); }
		public Material material
		{
			get { if (mats.Length == 0) mats = new[] { new Material(Shader.Find("Default")) }; return mats[0]; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}
		public Material[] materials { get { return mats; } set { mats = value ?? new Material[0]; } }
		/// <summary>
		/// This is the same object as material, unlike Unity, where material gives a per-renderer
		/// copy and sharedMaterial gives the shared asset.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}
	public class LineRenderer : Renderer
	{
		List<Vector3> points = new List<Vector3>();
		public float startWidth, endWidth;
		internal override void ResetEngineState() { base.ResetEngineState(); points = new List<Vector3>(points); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) { positionCount = count; }
		public int positionCount
		{
			get { return points.Count; }
			set { while (points.Count < value) points.Add(Vector3.zero); if (points.Count > value) points.RemoveRange(value, points.Count - value); }
		}
		public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < points.Count) points[index] = position; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public Bounds bounds;
		public Mesh() { name = "Mesh"; }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; normals = new Vector3[0]; }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			normals = Array.ConvertAll(n, v => v.normalized);
		}
	}
	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh { get { if (m == null) m = new Mesh(); return m; } set { m = value; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = Color.gray;
		public Rect pixelInset;
		/// <summary>Its screen rectangle: centred on the viewport position, scaled to the screen, plus the pixel inset.</summary>
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w / 2 + pixelInset.x, p.y * Screen.height - h / 2 + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
		}
		public bool HitTest(Vector3 screenPosition) { return enabled && GetScreenRect().Contains(screenPosition); }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// This draws nothing, unlike Unity, which draws the sphere in the scene view.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
