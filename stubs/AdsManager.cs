// Stand-in for the ad service, not an ad service: it shows no ad, prints that one was asked for, and tells
// its object that the ad finished.
using UnityEngine;

public class AdsManager : MonoBehaviour {
	public void ShowAd () {
		Debug.Log("[ad] an ad was asked for (stand-in: none shown)");
		SendMessage("OnFinishedAds");
	}
}
