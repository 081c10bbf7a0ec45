// The host's part: registers the splash and main-menu scenes, building in code the objects and tags
// their scripts look up, loads the splash, runs until the main menu is up, then taps each main-menu
// button whose tag is given as an argument, printing the log as it goes.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Host.Reset();
		Host.Logged += line => Console.WriteLine(line);
		Host.RegisterScene("Splash", () => new GameObject("Splash").AddComponent<SplashSceneScript>());
		Host.RegisterScene("MainMenuScene", BuildMainMenu);

		Host.LoadScene("Splash");
		while (Host.LoadedScene != "MainMenuScene" && Time.time < 10f) Host.Step();
		Host.Step();

		foreach (string tag in args)
		{
			GameObject button = GameObject.FindWithTag(tag);
			if (button == null) { Console.WriteLine("[host] no button tagged " + tag); continue; }
			Console.WriteLine("[host] tap " + tag);
			Host.TapOn(Camera.main, button);
		}
		Host.Step();
		return Host.Errors.Count == 0 ? 0 : 1;
	}

	static readonly string[] Buttons = { "PlayButton", "SoundButton", "MusicButton", "RateButton", "MoreApps", "yes" };

	static void BuildMainMenu()
	{
		GameObject cam = new GameObject("MainCam", typeof(Camera));
		cam.tag = "MainCamera";
		GameObject menu = new GameObject("MainMenu");
		menu.AddComponent<AudioSource>().clip = AudioClip.Create("MenuMusic", 44100, 1, 44100, false);
		MainMenuScript script = menu.AddComponent<MainMenuScript>();
		script.MainCam = cam.GetComponent<Camera>();
		for (int i = 0; i < Buttons.Length; i++)
		{
			GameObject button = new GameObject(Buttons[i], typeof(BoxCollider));
			button.tag = Buttons[i];
			button.transform.position = new Vector3(-5f + 2f * i, 0f, 10f);
			if (Buttons[i] == "PlayButton") script.PlayButton = button;
			if (Buttons[i] == "RateButton") script.RateButton = button;
		}
	}
}
