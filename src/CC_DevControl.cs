/*
 * Keeps a single instance alive across scene loads. At startup it reads saved ad-removal and boost
 * flags. After exactly seven taps it turns on a developer overlay made of an FPS counter, a
 * reporter object and a cheat button.
 */
using System;
using UnityEngine;

public class CC_DevControl : MonoBehaviour {
	public static CC_DevControl Current;
	public GameObject reporter;
	public GameObject Btn_cheat;
	public bool devMode;
	private int devCount;
	private float deltaTime;
	[HideInInspector]
	public bool remove_ad;
	[HideInInspector]
	public bool boost_game;
	[HideInInspector]
	public bool remove_adF;
	void Awake () {
		Application.targetFrameRate = 60;
		devCount = 0;
		// The permanent purchase flag sets both fields, while remove_ad alone can also be set by
		// the timed check below.
		if(PlayerPrefs.GetInt("remove_ads") == 1){
			remove_adF = true;
			remove_ad = true;
		}
		// A missing key is seeded with the current time, so parsing always has a value and the
		// later comparison starts out false.
		if( PlayerPrefs.GetString("end_remove_ads_day") == string.Empty ){
			PlayerPrefs.SetString("end_remove_ads_day"	, UnbiasedTime.Instance.Now().ToString());
		}
		// Timed ad removal stays active while the stored end time is later than UnbiasedTime's
		// current time.
		if(DateTime.Parse(PlayerPrefs.GetString("end_remove_ads_day")) > UnbiasedTime.Instance.Now()){
			remove_ad = true;
		}
		if( PlayerPrefs.GetString("Boost_Game") == string.Empty ){
			PlayerPrefs.SetString("Boost_Game"	, UnbiasedTime.Instance.Now().ToString());
		}
		if(DateTime.Parse(PlayerPrefs.GetString("Boost_Game")) > UnbiasedTime.Instance.Now()){
			boost_game = true;
		}
		// A later duplicate destroys itself, so the first Current survives every scene change.
		if( Current ) DestroyImmediate(gameObject);
		else{
			Current = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}
	public void GotoDevMode(){
		devCount += 1;
	}
	public void changFlag(){
		// Only a count of exactly seven enables dev mode, and any other count, including eight or
		// more, switches everything off.
		if(devCount == 7){
			devMode = true;
			GetComponent<CC_FPS>().enabled = true;
			reporter.SetActive(true);
			Btn_cheat.SetActive(true);
		}else{
			devMode = false;
			GetComponent<CC_FPS>().enabled = false;
			reporter.SetActive(false);
			Btn_cheat.SetActive(false);
		}
	}
}
