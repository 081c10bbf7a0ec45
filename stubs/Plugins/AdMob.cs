// Stand-in of the AdMob ad service, written from its callers in src/: no ads are ever shown here;
// each call only logs what was asked with Debug.Log.
using UnityEngine;
using System.Collections;

public static class AdMob {

	public static void StartAdMob() {
		Debug.Log("AdMob stand-in: ads started (none shown)");
	}

	public static void StopAdMob() {
		Debug.Log("AdMob stand-in: ads stopped");
	}

	public static void showInterstitial() {
		Debug.Log("AdMob stand-in: interstitial asked (none shown)");
	}
}
