/*
 * Latest awakened instance becomes Current; ShowInterstitial forwards to GoogleMobileAd.
 */
using UnityEngine;

public class CC_Ad : MonoBehaviour {
	public static CC_Ad Current;
	void Awake () {
		Current = this;
	}
	public void ShowInterstitial(){
		GoogleMobileAd.ShowInterstitialAd();
	}
}
