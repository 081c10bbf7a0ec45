/*
 * Three xUnit checks run game code on the Host. The splash scene logs an AdNetwork line as soon as
 * it loads, then moves to MainMenuScene, level index 1, between 1.4 and 1.6 seconds later. A
 * one-second Timer reports a toggle once after 1.05 s, not again right away, and not while paused.
 * Constants.GetGuns shows a saved level 2 HK purchase in levels 2 and 3, but not in level 1.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BuildTests : GameTest
{
	[Fact]
	public void SplashLoadsTheAdNetworkThenSceneOneAfterOneAndAHalfSeconds()
	{
		Host.RegisterScene("Splash", () => new GameObject("Splash").AddComponent<SplashSceneScript>());
		Host.RegisterScene("MainMenuScene", null);
		Host.LoadScene("Splash");
		Assert.Contains(Host.Log, l => l.Contains("AdNetwork"));
		Host.RunFor(1.4f);
		Assert.Equal("Splash", Host.LoadedScene);
		Host.RunFor(0.2f);
		Assert.Equal("MainMenuScene", Host.LoadedScene);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void TimerTogglesOncePerIntervalAndStopsCountingWhilePaused()
	{
		Timer timer = new GameObject("Timer").AddComponent<Timer>();
		timer.SetTimeDuration(1f);
		Assert.False(timer.Toggle());
		timer.StartTimer();
		Host.RunFor(0.5f);
		Assert.False(timer.Toggle());
		Host.RunFor(0.55f);
		Assert.True(timer.Toggle());
		Assert.False(timer.Toggle());
		timer.pause();
		Host.RunFor(2f);
		Assert.False(timer.Toggle());
		timer.resume();
		Assert.Equal(1, timer.GetElapsedTime());
	}

	[Fact]
	public void GetGunsReadsSavedPurchasesForLevelsTwoAndThreeOnly()
	{
		PlayerPrefs.SetInt(Constants.PLAYER_PREF_GUNS_LEVEL2_HK, 1);
		Dictionary<int, Dictionary<GUN_TYPE, int>> guns = Constants.GetGuns();
		Assert.Equal(0, guns[1][GUN_TYPE.HKGUN]);
		Assert.Equal(1, guns[2][GUN_TYPE.HKGUN]);
		Assert.Equal(1, guns[3][GUN_TYPE.HKGUN]);
		Assert.Equal(0, guns[3][GUN_TYPE.SNIPER]);
		Assert.Equal(1, guns[1][GUN_TYPE.AK47]);
		// GetGuns gives levels 1 to 3 only, so asking for level 4 is a missing key.
		Assert.Throws<KeyNotFoundException>(() => guns[4]);
	}
}
