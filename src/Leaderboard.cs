/*
 * Builds the leaderboard screen from GameSparks data. OnEnable shows the logged-in or the
 * logged-out panel, and when logged in calls LoadLeaderboard. That runs once per instance and
 * sends three requests: the top 20 global entries, the player's own entry and up to 10 friends.
 * Each reply instantiates rows whose Start reads the fields set here, then grows the grid's
 * RectTransform to fit. The friend list is padded to three rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Core;
using GameSparks.Api.Requests;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class Leaderboard : MonoBehaviour {

	public GameObject LB_Prefab;
	public GameObject FLB_Prefab;
	public GameObject leaderboardGrid;
	public GameObject FLB_Gird;
	public Image img_avt;
	public Text userName;
	public Text rank;
	public Text Level;
	public Text SSJ;
	public Text score;
	[HideInInspector]
	public List<GameObject> entries = new List<GameObject>();
	[HideInInspector]
	public List<GameObject> entries_f = new List<GameObject>();
	/// <summary>
	/// Row counters; a list is fetched only while its counter is zero or below.
	/// </summary>
	int num_entry;
	int numb_entry_f;
	public GameObject Logined;
	public GameObject notLogin;
	bool loaded;

	void Awake () {


	}

	void OnEnable(){
		if (FB.IsLoggedIn) {
			Logined.SetActive (true);
			LoadLeaderboard ();
		} else {
			notLogin.SetActive (true);
		}
	}

	public void LoadLeaderboard(){
		// FB_Controller and OnEnable can both call this, and the loaded flag makes later calls do
		// nothing.
		if (!loaded) {
			GetLeaderboard ();
			GetMyInfo ();
			GetFriendLeaderboard ();	
			loaded = true;
		}
	}

	public void GetLeaderboard(){
		// Once rows exist, this skips the request entirely.
		if (num_entry <= 0) {
			for (int i = 0; i < entries.Count; ++i) {
				Destroy (entries [i]);
			}
			entries.Clear ();
			num_entry = 0;
			new LeaderboardDataRequest().SetEntryCount(20).SetLeaderboardShortCode("LEADERBOARD").Send((response) => {              
				if(!response.HasErrors){                  
					Debug.Log("Found Leaderboard Data...");

					foreach(var entry in response.Data){
						num_entry++;
						GameObject LDB = Instantiate (LB_Prefab , new Vector3 (0f, 0f, 0f), Quaternion.identity);   
						// Assigning parent keeps the world position, so the scale is reset to 1
						// afterwards.
						LDB.transform.parent = leaderboardGrid.transform;
						LDB.transform.localScale = new Vector3 (1f, 1f, 1f); 
						LDB.GetComponent<LeaderboardEntry>().Rankstring = entry.Rank.ToString();
						LDB.GetComponent<LeaderboardEntry>().UserNamestring = entry.GetStringValue("userName");
						LDB.GetComponent<LeaderboardEntry>().Scorestring = entry.GetNumberValue("MAX-SCORE").ToString();
						LDB.GetComponent<LeaderboardEntry>().Starstring = entry.GetNumberValue("MAX-SSJ").ToString();
						LDB.GetComponent<LeaderboardEntry>().Levelstring = entry.GetNumberValue("MAX-LEVEL").ToString();
						LDB.GetComponent<LeaderboardEntry>().facebookID = entry.ExternalIds.GetString("FB");
						entries.Add(LDB);
					}
					// Adds 200 in height per row to the existing size: 20 rows add 4000.
					leaderboardGrid.transform.GetComponent<RectTransform>().sizeDelta += new Vector2(0 , num_entry * 200);
				} else {                  
					Debug.Log("Error Retrieving Leaderboard Data...");            
				}
				return;         
			});
		}
	}

	public void GetMyInfo(){
		new GetLeaderboardEntriesRequest().SetLeaderboards(new List<string>(){"LEADERBOARD"}).Send((response) => {
			if(!response.HasErrors){           
				// The player's fields sit under the "LEADERBOARD" key of the raw reply, so they
				// are read from the parsed JSON; its FB id feeds a 128×128 avatar request.
				var json = SimpleJSON.JSON.Parse(response.JSONString);
				string id = json["LEADERBOARD"]["externalIds"]["FB"];
				FB.API(Util.GetPictureURL( id , 128 , 128) , HttpMethod.GET , FuntionGetProfilePic);
				userName.text = json["LEADERBOARD"]["userName"];
				rank.text = json["LEADERBOARD"]["rank"];
				score.text = json["LEADERBOARD"]["MAX-SCORE"];
				Level.text = json["LEADERBOARD"]["MAX-LEVEL"];
				SSJ.text = json["LEADERBOARD"]["MAX-SSJ"];
			}
			return;          
		});
	}

	public void GetFriendLeaderboard(){
		if (numb_entry_f <= 0) {
			for (int i = 0; i < entries_f.Count; ++i) {
				Destroy (entries_f [i]);
			}
			entries_f.Clear ();
			numb_entry_f = 0;
			new SocialLeaderboardDataRequest().SetEntryCount(10).SetLeaderboardShortCode("LEADERBOARD").Send((response) => {              
				if(!response.HasErrors){                  
					Debug.Log("Found Leaderboard Data...");

					foreach(var entry in response.Data){
						numb_entry_f++;
						GameObject LDB_F = Instantiate (FLB_Prefab , new Vector3 (0f, 0f, 0f), Quaternion.identity);   
						LDB_F.transform.parent = FLB_Gird.transform;
						LDB_F.transform.localScale = new Vector3 (1f, 1f, 1f); 
						LDB_F.GetComponent<Entry_Friend>().Rankstring = entry.Rank.ToString();
						LDB_F.GetComponent<Entry_Friend>().facebookID = entry.ExternalIds.GetString("FB");
						entries_f.Add(LDB_F);
					}
					// Adds 140 in width per friend row.
					FLB_Gird.transform.GetComponent<RectTransform>().sizeDelta += new Vector2(numb_entry_f * 140, 0);
					fixedLDBf ();
				} else {                  
					Debug.Log("Error Retrieving Leaderboard Data...");            
				}
				return;         
			});
		}
	}
	/// <summary>
	/// Pads the friend row count to three. With 0 real entries it adds ranks 1–3, with 1 entry
	/// ranks 2–3, and with 2 entries rank 3. Filler rows keep the empty default facebookID.
	/// </summary>
	void fixedLDBf(){
		if (numb_entry_f < 2) {
			for (int i = numb_entry_f; i < 3; i++) {
				numb_entry_f++;
				GameObject LDB_F = Instantiate (FLB_Prefab , new Vector3 (0f, 0f, 0f), Quaternion.identity);   
				LDB_F.transform.parent = FLB_Gird.transform;
				LDB_F.transform.localScale = new Vector3 (1f, 1f, 1f); 
				LDB_F.GetComponent<Entry_Friend>().Rankstring = numb_entry_f.ToString();
				entries_f.Add(LDB_F);
			}
		} else if (numb_entry_f < 3) {
			for (int i = 0; i < 1; i++) {
				numb_entry_f++;
				GameObject LDB_F = Instantiate (FLB_Prefab , new Vector3 (0f, 0f, 0f), Quaternion.identity);   
				LDB_F.transform.parent = FLB_Gird.transform;
				LDB_F.transform.localScale = new Vector3 (1f, 1f, 1f); 
				LDB_F.GetComponent<Entry_Friend>().Rankstring = numb_entry_f.ToString();
				entries_f.Add(LDB_F);
			}
		}
	}
		
	void FuntionGetProfilePic(IGraphResult result){
		if(result.Error == null){
			this.img_avt.sprite = Sprite.Create(result.Texture , 
				new Rect(0.0f,0.0f , result.Texture.width , result.Texture.height) , new Vector2(0,0));
		}
		else{
			Debug.Log("error load img");
		}

	}

}
