/*
 * Handles Facebook login and the GameSparks connection for the leaderboard screen. Start resumes
 * automatically when PlayerPrefs "FBlogin" records an earlier login. setInit initializes the SDK
 * if needed, then either logs in or goes straight to afterlogin. afterlogin swaps the panels,
 * stores the login flag and connects GameSparks with the Facebook access token, retrying on
 * errors. On success it computes a score from saved progress, posts it as three events and asks
 * the Leaderboard to load.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;

public class FB_Controller : MonoBehaviour {

	public GameObject Panel_login;
	public GameObject Panel_Leaderboard;
	public Leaderboard obj_LDB;

	int myScore;
	int Total_ssj;
	int Maxlevel;
	/// <summary>
	/// Number of "char_skin_i" keys read when totalling skins; numlevel bounds which levels get
	/// posted.
	/// </summary>
	int numchar = 4;
	int numlevel = 68;
	/// <summary>
	/// Counts every GameSparkslogin call and is never reset here.
	/// </summary>
	int numReconect;
	void Start () {
		if (PlayerPrefs.GetInt ("FBlogin") == 1) {
			setInit ();
		}
	}

	public void setInit(){
		if (!FB.IsInitialized) {
			FB.Init (initCallback, OnHideUnity);
		} else {
			if (!FB.IsLoggedIn) {
				Facebooklogin ();
			} else {
				afterlogin ();
			}
		}
	}

	private void initCallback(){
		if (FB.IsInitialized) {
			FB.ActivateApp ();
			if (!FB.IsLoggedIn) {
				Facebooklogin ();
			} else {
				afterlogin ();
			}
		}
		else{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	/// <summary>
	/// Pauses game time while the SDK hides the game view (On false) and restores it when the view
	/// returns.
	/// </summary>
	private void OnHideUnity(bool On){
		if (On) {
			Time.timeScale = 1;
		} else {
			Time.timeScale = 0;
		}
	}

	private void Facebooklogin(){
		var permissions = new List<string> { "user_friends" };
		FB.LogInWithReadPermissions(permissions, LoginCallback);
	}

	private void LoginCallback(ILoginResult result){
		if (result.Error == null) {
			if (FB.IsLoggedIn) {
				afterlogin ();
			} 
		} else {
			Debug.Log("Connecting failed");
			Debug.Log (result.Error);
		}
	}

	private void afterlogin(){
		Panel_login.SetActive (false);
		Panel_Leaderboard.SetActive (true);
		// Once set, later Start calls run setInit without user action.
		if (PlayerPrefs.GetInt ("FBlogin") == 0) {
			PlayerPrefs.SetInt ("FBlogin", 1);
		}
		GameSparkslogin ();
	}
		
	public void shareGame(){
		if (FB.IsLoggedIn) {
			FB.ShareLink (new Uri ("https://play.google.com/store/apps/details?id=" + Application.identifier), "Panda Bubble", "A Great Puzzle Game By Example Studio For Free on Mobile!", new Uri("http://examplestudio.example/more_game/images/panda_share.jpg"));
		} else {
			setInit ();
		}
	}

	public void likepage(){
		Application.OpenURL ("https://www.facebook.com/examplestudio");
	}

	public void GameSparkslogin(){
		numReconect++;
		if (FB.IsLoggedIn) {
			// Runs only while Facebook is logged in; otherwise the call does nothing beyond the
			// counter.
			new FacebookConnectRequest().SetAccessToken(Facebook.Unity.AccessToken.CurrentAccessToken.TokenString).Send((response) => {          
				if(response.HasErrors){              
					Debug.Log("Something failed with connecting with Facebook");
					// Retries until numReconect reaches 5, so there are at most five connect
					// attempts in total.
					if(numReconect < 5){
						GameSparkslogin();
					}
				}
				else{
					Debug.Log("Connecting GameSparks successful "+numReconect);
					for (int i = 0; i < numchar; i++) {
						int numssj = PlayerPrefs.GetInt ("char_skin_"+i);
						// A skin value of 0 adds nothing and a value of n adds n+1: values 0, 2,
						// 1, 0 give 5.
						if (numssj > 0) {
							Total_ssj += numssj + 1;
						}
					}
					Maxlevel = PlayerPrefs.GetInt ("level_max");
					// For example, level 10, 5 skins and 3 match wins give 2000 + 200 + 30 = 2230.
					myScore = Maxlevel * 200 + Total_ssj * 40 + game_controller.current.MatchWinCount * 10;
					// Posts only when the level is below 70 and the skin total is below 80; the
					// leaderboard loads either way.
					if (Maxlevel < numlevel +2 && Total_ssj < 20*numchar) {
						PostScores (myScore,Maxlevel,Total_ssj);
					}
					obj_LDB.LoadLeaderboard ();                       
				}
				return;             
			});       
		}
	}

	public void PostScores(int score,int level,int ssj){
		// The three events are sent independently and each logs its own result, with no order
		// between replies.
		new LogEventRequest().SetEventKey("SUBMIT_SCORE").SetEventAttribute("SCORE" , score).Send((response) => {              
			if(response.HasErrors){                  
				Debug.Log("Failed");             
			} else {                  
				Debug.Log("Successful");             
			}              
			return;         
		});
		new LogEventRequest().SetEventKey("SUBMIT_LEVEL").SetEventAttribute("LEVEL" , level).Send((response) => {              
			if(response.HasErrors){                  
				Debug.Log("Failed");             
			} else {                  
				Debug.Log("Successful");             
			}              
			return;         
		});
		new LogEventRequest().SetEventKey("SUBMIT_SSJ").SetEventAttribute("SSJ" , ssj).Send((response) => {        
			if(response.HasErrors){                  
				Debug.Log("Failed");             
			} else {                  
				Debug.Log("Successful");             
			}              
			return;      
		});
	}
}
