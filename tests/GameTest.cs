// Shared start of every test: a fresh engine, an empty PlayerPrefs file of its own, and the game's
// static Constants back at their initial values. Tests run one at a time, as the game keeps static state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), "sniper-tests", Guid.NewGuid() + ".txt");
	/// <summary>Constants' static fields as the class first set them, taken before any test runs.</summary>
	static readonly Dictionary<FieldInfo, object> initialConstants = new Dictionary<FieldInfo, object>();

	static GameTest()
	{
		foreach (FieldInfo f in typeof(Constants).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			if (!f.IsLiteral && !f.IsInitOnly) initialConstants[f] = f.GetValue(null);
	}

	protected GameTest()
	{
		Host.Reset();
		Host.PlayerPrefsPath = prefs;
		foreach (KeyValuePair<FieldInfo, object> f in initialConstants) f.Key.SetValue(null, f.Value);
	}

	public void Dispose()
	{
		Host.Reset();
		if (File.Exists(prefs)) File.Delete(prefs);
	}

	/// <summary>A camera at the origin looking along +z, as the HUD and menu cameras do.</summary>
	protected static Camera NewCamera(string name = "HudCamera", string tag = "Untagged")
	{
		GameObject go = new GameObject(name, typeof(Camera));
		go.tag = tag;
		return go.GetComponent<Camera>();
	}

	/// <summary>A tappable button: a tagged box in front of the cameras.</summary>
	protected static GameObject NewButton(string tag, float x = 0f)
	{
		GameObject go = new GameObject(tag, typeof(BoxCollider));
		go.tag = tag;
		go.transform.position = new Vector3(x, 0f, 10f);
		return go;
	}

	/// <summary>The Timer prefab that the controllers and enemies instantiate.</summary>
	protected static GameObject TimerPrefab()
	{
		GameObject prefab = Host.Prefab("Timer");
		prefab.AddComponent<Timer>();
		return prefab;
	}

	protected static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }
	protected static AnimationClip Anim(string name) { return new AnimationClip { name = name }; }
}
