// Stand-in for the ad service, which is not rebuilt here: it listens to the game's ad events and
// logs each request. It shows no ads.
using UnityEngine;

public class AdService : MonoBehaviour {
	void Awake () {
		Messenger.AddListener ("TRIGGER_TYPE_INTERSITITIAL_ADMOB2", OnInterstitial);
		Messenger.AddListener ("AD_ADMOB_SHOW2", OnShow);
	}

	void OnDestroy () {
		Messenger.RemoveListener ("TRIGGER_TYPE_INTERSITITIAL_ADMOB2", OnInterstitial);
		Messenger.RemoveListener ("AD_ADMOB_SHOW2", OnShow);
	}

	void OnInterstitial () {
		Debug.Log ("Ad requested: interstitial");
	}

	void OnShow () {
		Debug.Log ("Ad requested: show");
	}
}
