/*
 * Starts background music unless saved prefs turn it off, and plays gun and reload clips as
 * one-shots only when the sound pref is on.
 */
using UnityEngine;

public class SoundManagerScript : MonoBehaviour {
	public AudioClip SniperGunSound;
	public AudioClip ReloadSound;
	private bool isSound = true;
	private bool isMusic = true;
	// Use this for initialization
	void Start () {
		audio.Play ();
		// PlayerPrefs.GetInt returns 0 for a missing key, so an unsaved setting counts as off.
		if (PlayerPrefs.GetInt(Constants.GAME_MUSIC) == 1) {
			audio.Play();
			isMusic = true;
		}
		else {
			isMusic = false;
			audio.Stop();
		}
		if (PlayerPrefs.GetInt(Constants.GAME_SOUNDS) == 1) {
			isSound = true;
		}
		else {
			isSound = false;
		}


	}

	// Update is called once per frame
	void Update () {
	}

	void Play_SniperGun_Sound () {
		if (isSound) {
			audio.PlayOneShot(SniperGunSound);
		}
	}

	void Play_Reload_Sound (){
		if (isSound) {
			audio.PlayOneShot(ReloadSound);
		}
	}
}
