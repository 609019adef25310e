/*
 * Declares a provider contract with a positioned banner call and an interstitial call.
 */
using UnityEngine;

public interface IAdsProvider {
	void ShowBanner (Vector2 position);
	void ShowInterstitial ();
}
