/*
 * Checks the sale download, Facebook sign-in with the GameSparks leaderboard, and push
 * notifications. Serve runs a one-request HTTP server on loopback that the game reaches as its
 * proxy, and WithSale starts a game pointed at it, returning the request line it sent. SignOut
 * clears static Facebook and server state that the sign-in tests share, so each of them calls it
 * first.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Facebook.Unity;
using GameSparks.Core;
using UnityEngine;
using Xunit;

// J13, J15, J16: the sale download, sign-in and the leaderboard, push.
public class OnlineTests
{
	// A one-request server on this machine, reached as the http_proxy: answers with body and keeps
	// the request line it got.
	static Task<string> Serve(string body, out int port)
	{
		// Port 0 lets the system pick a free port, which is read back before the task runs so the
		// caller can build the proxy address.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		return Task.Run(() =>
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				NetworkStream stream = client.GetStream();
				var request = new StringBuilder();
				var buffer = new byte[4096];
				while (!request.ToString().Contains("\r\n\r\n")) request.Append(Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
				byte[] content = Encoding.UTF8.GetBytes(body);
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(content, 0, content.Length);
				listener.Stop();
				// Through a proxy, the request line carries the full URL, so it shows which file
				// the game asked for.
				return request.ToString().Split("\r\n")[0];
			}
		});
	}

	static Game WithSale(string body, out string requested)
	{
		Task<string> server = Serve(body, out int port);
		var game = new Game(proxy: "http://127.0.0.1:" + port);
		game.Wait(0.1f);
		// Waits at most five seconds; if no request came, requested is null and the check fails
		// instead of hanging.
		requested = server.Wait(5000) ? server.Result : null;
		return game;
	}

	[Fact]
	public void ActiveSaleForThisAppRaisesPrices()
	{
		// Only the sale whose link holds this app's identifier counts, so the label shows 20 and
		// the other entry's 50 is ignored.
		string xml = "<moregames><sale><status>1</status><link>market://details?id=" + Application.identifier + "</link><proportion>20</proportion></sale>"
			+ "<sale><status>1</status><link>market://details?id=other.app</link><proportion>50</proportion></sale></moregames>";
		Game game = WithSale(xml, out string requested);
		Assert.Equal("GET http://games.example/more_game/files/gmod.xml HTTP/1.1", requested);
		Assert.True(game.g.sale1.activeSelf);
		game.scene.canvas.transform.Child("ShopPage").SetActive(true);
		Assert.Contains("pack1/prices/sale/new: \"12.000\"", game.Screen());
		Assert.Contains("sale1/label/percent: \"20\"", game.Screen());
		game.g.Iap_Coins(1);
		game.Wait(2);
		Assert.Equal(12500, game.g.coins);
	}

	[Fact]
	public void NoSaleDataShowsNothing()
	{
		foreach (string body in new[] { "Page not found", "" })
		{
			// Both a non-XML page and an empty body must log the load failure and leave the sale
			// badge hidden; the current controller is read because the game itself is discarded.
			string log = Game.Output(() => WithSale(body, out _));
			Assert.Contains("don't load!", log);
			Assert.False(game_controller.current.sale1.activeSelf);
		}
	}

	static void SignOut()
	{
		// Without this reset, a login from an earlier test would carry over.
		AccessToken.CurrentAccessToken = null;
		FB.IsInitialized = false;
		Server.players.Clear();
		Server.current = null;
	}

	[Fact]
	public void LoginPostsTheScoreAndBuildsTheLeaderboard()
	{
		SignOut();
		var game = new Game(new Dictionary<string, object> { { "Lauched", 1 }, { "level_max", 10 }, { "level", 10 }, { "MatchWin", 11 }, { "char_skin_0", 2 }, { "char_skin_1", 3 } });
		game.Do("tap leaderboard");
		game.Wait(1);
		Assert.Contains("notLogin/message: \"Log in to see the leaderboard\"", game.Screen());
		game.Do("tap LeaderboardPage.back");
		game.Wait(1);
		// Login and the leaderboard tap run inside Output so that the connection message and the
		// failed image load can be checked in the log.
		string log = Game.Output(() => { game.Do("tap login"); game.Do("tap leaderboard"); game.Wait(1); });
		Assert.Contains("Connecting GameSparks successful 1", log);
		Assert.Contains("error load img", log);
		Assert.Equal(1, PlayerPrefs.GetInt("FBlogin"));
		// 10 x 200 + (3 + 4) x 40 + 11 x 10
		Assert.Equal(2390, Server.players[FB.PlayerId].max["MAX-SCORE"]);
		string screen = game.Screen();
		Assert.Contains("Panel_Leaderboard/mine/score: \"2390\"", screen);
		Assert.Contains("Panel_Leaderboard/mine/rank: \"1\"", screen);
		Assert.Contains("Panel_Leaderboard/leaderboardGrid/entry(Clone)/name: \"Local Player\"", screen);
		Assert.Contains("Panel_Leaderboard/mine/avatar: [picture 128x128]", screen);
		Assert.Equal(3, game.scene.canvas.transform.Child("LeaderboardPage").transform.Child("Panel_Leaderboard").transform.Child("FLB_Gird").transform.childCount);
		Assert.Contains("Share: ", Game.Output(() => game.Do("tap share")));

		SignOut();
		FB.PlayerName = "Alexander Smithson";
		// The saved FBlogin flag makes the new game sign in by itself; the long name is set only
		// for its start.
		var later = new Game(new Dictionary<string, object> { { "FBlogin", 1 } });
		later.Wait(0.5f);
		FB.PlayerName = "Local Player";
		Assert.True(FB.IsLoggedIn);
		later.scene.canvas.transform.Child("LeaderboardPage").SetActive(true);
		later.Wait(0.1f);
		// The entry shows the name cut to its first word.
		Assert.Contains("entry(Clone)/name: \"Alexander\"", later.Screen());
	}

	[Fact]
	public void ScoresPastTheCapsAreNotPosted()
	{
		SignOut();
		// With level_max 70 and 71 match wins, logging in leaves MAX-SCORE unset.
		var game = new Game(new Dictionary<string, object> { { "Lauched", 1 }, { "level_max", 70 }, { "MatchWin", 71 } });
		game.Do("tap login");
		Assert.False(Server.players[FB.PlayerId].max.ContainsKey("MAX-SCORE"));
	}

	[Fact]
	public void PushCancelsEarlierAndSchedulesOne()
	{
		string file = Game.TempFile();
		new Game(file: file);
		// The second game on the same save file cancels the one notification the first scheduled,
		// then schedules its own for one day later (86400 s).
		Assert.Contains("Push: 1 notification(s) cancelled", Game.Output(() => new Game(file: file)));
		Assert.Equal(new List<string> { "Heroes: Your heroes are waiting for you! in 86400 s" }, UM_NotificationController.Instance.scheduled);
	}
}
