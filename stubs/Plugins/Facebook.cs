// Stand-in for the Facebook SDK (Facebook.Unity) and its Util.GetPictureURL: a sign-in stand-in in which
// one local player signs in; a picture request gives a blank texture of the asked size, and an error for
// an empty id; ShareLink prints what it would share.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result);

	public enum HttpMethod { GET }

	public interface ILoginResult
	{
		string Error { get; }
	}

	public interface IGraphResult
	{
		string Error { get; }
		Texture2D Texture { get; }
	}

	class Result : ILoginResult, IGraphResult
	{
		public string Error { get; set; }
		public Texture2D Texture { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string TokenString { get; internal set; }
		internal string UserId, UserName;
	}

	public static class FB
	{
		// The local player who signs in.
		internal static string PlayerId = "100001", PlayerName = "Local Player", Token = "local-token";

		public static bool IsInitialized { get; internal set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			onInitComplete();
		}

		/// <summary>
		/// The body is empty here, while the SDK logs an app activation event.
		/// </summary>
		public static void ActivateApp() { }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			// The permissions are ignored and the fixed local player is signed in at once, where
			// the SDK shows the Facebook login dialog.
			AccessToken.CurrentAccessToken = new AccessToken { TokenString = Token, UserId = PlayerId, UserName = PlayerName };
			Debug.Log("Signed in as " + PlayerName);
			callback(new Result());
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL)
		{
			// This only logs the share, where the SDK opens the share dialog.
			Debug.Log("Share: " + contentTitle + " - " + contentDescription + " " + contentURL + " " + photoURL);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			// A picture query: /{id}/picture?width=W&height=H
			string[] parts = query.Split('?');
			string id = parts[0].Replace("/picture", "").Trim('/');
			var size = new Dictionary<string, int>();
			foreach (string pair in parts.Length > 1 ? parts[1].Split('&') : new string[0])
			{
				string[] kv = pair.Split('=');
				if (kv.Length == 2 && int.TryParse(kv[1], out int v)) size[kv[0]] = v;
			}
			if (id.Length == 0) callback(new Result { Error = "An active access token and a user id are required" });
			else callback(new Result { Texture = new Texture2D(size["width"], size["height"]) });
		}
	}

	public static class Util
	{
		public static string GetPictureURL(string facebookID, int? width = null, int? height = null)
		{
			return "/" + facebookID + "/picture?width=" + (width ?? 128) + "&height=" + (height ?? 128);
		}
	}
}
