/*
 * Fills one global leaderboard row from strings that Leaderboard assigns before Start runs. It
 * then asks the Facebook Graph API for a 128×128 picture of facebookID and uses the returned
 * texture as the row's sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Core;
using GameSparks.Api.Requests;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class LeaderboardEntry : MonoBehaviour {

	[HideInInspector]
	public string Rankstring;
	[HideInInspector]
	public string UserNamestring;
	[HideInInspector]
	public string Scorestring;
	[HideInInspector]
	public string Levelstring;
	[HideInInspector]
	public string Starstring;
	public Text Rank;
	public Text Score;
	public Text SSJ;
	public Text Level;
	public Text UserName;
	[HideInInspector]
	public string facebookID = "" ;
	public  Image ProfilePic;
	void Start () {
		Rank.text = Rankstring;
		// Long names are cut to 15 characters and then back to the last space: "Player Number
		// Seventeen" becomes "Player Number S", then "Player Number". A space at index 0 is not
		// used as a cut point.
		if (UserNamestring.Length > 15) {
			UserNamestring = UserNamestring.Remove (15);
			int lastSpace = UserNamestring.LastIndexOf (" ");
			if (lastSpace > 0) {
				UserNamestring = UserNamestring.Remove (lastSpace);
			}
			UserName.text = UserNamestring;
		} else {
			UserName.text = UserNamestring;
		}
		Score.text = Scorestring;
		SSJ.text = Starstring;
		Level.text = Levelstring;

		string picUrl = Util.GetPictureURL( facebookID , 128 , 128);

		FB.API(picUrl , HttpMethod.GET , FuntionGetProfilePic);
	}
	void FuntionGetProfilePic(IGraphResult result){
		if(result.Error == null){
			// The sprite spans the whole texture with its pivot at the bottom-left corner.
			this.ProfilePic.sprite = Sprite.Create(result.Texture , 
				new Rect(0.0f,0.0f , result.Texture.width , result.Texture.height) , new Vector2(0,0));
		}
		else{
			Debug.Log("error load img");
		}

	}
}
