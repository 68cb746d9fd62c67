using UnityEngine;

public class CC_Interface : MonoBehaviour {
	public static CC_Interface Current;
	public bool PushState;
	void Awake () {
		Current = this;
	}
	public void LogEventString(string eventName){
		Debug.Log("Analytics: " + eventName);
	}
	public void LogEventInt(string eventName, int value){
		Debug.Log("Analytics: " + eventName + " = " + value);
	}
	// The reward is paid only once the video has been watched.
	public void ShowVideoAd(int id){
		if(GoogleMobileAd.IsRewardedVideoReady){
			GoogleMobileAd.ShowRewardedVideo(() => game_controller.current.AddcoinsAds(id));
		}
	}
}
