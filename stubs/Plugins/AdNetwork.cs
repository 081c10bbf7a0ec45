// Stand-in of the ad network service, written from its callers in src/: no ads are ever shown here;
// each call only logs what was asked with Debug.Log. The links are the store pages of the game
// (rate us) and of its publisher's apps (more apps), both built from Constants.GAME_PACKAGE_NAME.
using UnityEngine;
using System.Collections;

public static class AdNetwork {

	public static void loadAdNetwork() {
		Debug.Log("AdNetwork stand-in: ad network loaded (no ads shown)");
	}

	public static void showChartboost() {
		Debug.Log("AdNetwork stand-in: showChartboost asked (no ad shown)");
	}

	// The game's own store page, as MainMenuScript.RateApp builds it.
	public static string rateUsLink() {
		Debug.Log("AdNetwork stand-in: rate-us link asked");
		return "market://details?id=" + Constants.GAME_PACKAGE_NAME;
	}

	// The store's search for the publisher, taken as the second part of the package name
	// (com.example.game gives pub:example).
	public static string moreAppsLink() {
		Debug.Log("AdNetwork stand-in: more-apps link asked");
		string[] parts = Constants.GAME_PACKAGE_NAME.Split('.');
		string publisher = parts.Length > 1 ? parts[1] : parts[0];
		return "market://search?q=pub:" + publisher;
	}
}
