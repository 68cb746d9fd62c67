/*
 * Shows one friend row. Start copies the preassigned rank text and asks the Facebook Graph API for
 * a 50×50 picture of facebookID; the callback turns the returned texture into the row's sprite or
 * logs an error.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Core;
using GameSparks.Api.Requests;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class Entry_Friend : MonoBehaviour {

	[HideInInspector]
	public string Rankstring;
	public Text Rank;
	[HideInInspector]
	public string facebookID = "" ;
	public  Image ProfilePic;

	void Start () {
		Rank.text = Rankstring;

		string picUrl = Util.GetPictureURL( facebookID , 50 , 50);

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
