// Stand-in for the GameSparks game server and SDK, in memory: connect needs the sign-in token; the
// SUBMIT_SCORE, SUBMIT_LEVEL and SUBMIT_SSJ events keep each player's highest value as MAX-SCORE,
// MAX-LEVEL and MAX-SSJ; the leaderboard, the player's own entry and the friends board are computed from
// what was posted. Callbacks run at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameSparks.Platforms
{
	public interface IGameSparksTimer { }
	public interface IGameSparksWebSocket { }
}

namespace GameSparks.Core
{
	public class GSData
	{
		readonly Dictionary<string, string> values;
		internal GSData(Dictionary<string, string> values) { this.values = values; }
		public string GetString(string key) { return values.TryGetValue(key, out string v) ? v : null; }
	}

	// The server's players and what each has posted.
	internal static class Server
	{
		internal class Player
		{
			public string name, fbId;
			public readonly Dictionary<string, long> max = new Dictionary<string, long>();
		}

		internal static readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
		internal static Player current;

		internal static List<Player> Ranked(IEnumerable<Player> who)
		{
			return who.Where(p => p.max.ContainsKey("MAX-SCORE")).OrderByDescending(p => p.max["MAX-SCORE"]).ToList();
		}
	}
}

namespace GameSparks.Api.Messages
{
	using GameSparks.Core;

	public class GSResponse
	{
		public bool HasErrors { get; internal set; }
	}

	public class LeaderboardData
	{
		internal Server.Player player;
		public long? Rank { get; internal set; }
		public GSData ExternalIds { get { return new GSData(new Dictionary<string, string> { { "FB", player.fbId } }); } }
		public string GetStringValue(string key) { return key == "userName" ? player.name : null; }
		public long? GetNumberValue(string key) { return player.max.TryGetValue(key, out long v) ? v : (long?)null; }
	}

	public class LeaderboardDataResponse : GSResponse
	{
		public IEnumerable<LeaderboardData> Data { get; internal set; }
	}

	public class GetLeaderboardEntriesResponse : GSResponse
	{
		public string JSONString { get; internal set; }
	}
}

namespace GameSparks.Api.Requests
{
	using GameSparks.Api.Messages;
	using GameSparks.Core;

	public class FacebookConnectRequest
	{
		string token;
		public FacebookConnectRequest SetAccessToken(string accessToken) { token = accessToken; return this; }

		public void Send(Action<GSResponse> callback)
		{
			Facebook.Unity.AccessToken signedIn = Facebook.Unity.AccessToken.CurrentAccessToken;
			// The token is compared only with the locally signed-in Facebook token, whereas the
			// real GameSparks server checks it with Facebook itself.
			if (string.IsNullOrEmpty(token) || signedIn == null || signedIn.TokenString != token)
			{
				callback(new GSResponse { HasErrors = true });
				return;
			}
			if (!Server.players.TryGetValue(signedIn.UserId, out Server.Player p))
				Server.players[signedIn.UserId] = p = new Server.Player { fbId = signedIn.UserId };
			p.name = signedIn.UserName;
			Server.current = p;
			callback(new GSResponse());
		}
	}

	public class LogEventRequest
	{
		string key;
		readonly Dictionary<string, long> attributes = new Dictionary<string, long>();
		public LogEventRequest SetEventKey(string eventKey) { key = eventKey; return this; }
		public LogEventRequest SetEventAttribute(string name, long value) { attributes[name] = value; return this; }

		public void Send(Action<GSResponse> callback)
		{
			string attribute = key != null && key.StartsWith("SUBMIT_") ? key.Substring(7) : null;
			if (Server.current == null || attribute == null || !attributes.TryGetValue(attribute, out long value))
			{
				callback(new GSResponse { HasErrors = true });
				return;
			}
			Dictionary<string, long> max = Server.current.max;
			string field = "MAX-" + attribute;
			if (!max.ContainsKey(field) || max[field] < value) max[field] = value;
			callback(new GSResponse());
		}
	}

	public class LeaderboardDataRequest
	{
		internal int count;
		internal string shortCode;
		public LeaderboardDataRequest SetEntryCount(long entryCount) { count = (int)entryCount; return this; }
		public LeaderboardDataRequest SetLeaderboardShortCode(string code) { shortCode = code; return this; }

		internal virtual IEnumerable<Server.Player> Who() { return Server.players.Values; }

		public void Send(Action<LeaderboardDataResponse> callback)
		{
			// Any short code other than LEADERBOARD gives an error here, so this stub has only
			// that one board.
			if (Server.current == null || shortCode != "LEADERBOARD")
			{
				callback(new LeaderboardDataResponse { HasErrors = true });
				return;
			}
			List<Server.Player> ranked = Server.Ranked(Who());
			callback(new LeaderboardDataResponse
			{
				Data = ranked.Take(count).Select((p, i) => new LeaderboardData { player = p, Rank = i + 1 }).ToList()
			});
		}
	}

	public class SocialLeaderboardDataRequest : LeaderboardDataRequest
	{
		public new SocialLeaderboardDataRequest SetEntryCount(long entryCount) { count = (int)entryCount; return this; }
		public new SocialLeaderboardDataRequest SetLeaderboardShortCode(string code) { shortCode = code; return this; }

		internal override IEnumerable<Server.Player> Who()
		{
			// Only the signed-in player is returned, unlike GameSparks, whose social leaderboard
			// also lists the player's social friends.
			return new[] { Server.current };
		}
	}

	public class GetLeaderboardEntriesRequest
	{
		List<string> boards = new List<string>();
		public GetLeaderboardEntriesRequest SetLeaderboards(List<string> leaderboards) { boards = leaderboards; return this; }

		public void Send(Action<GetLeaderboardEntriesResponse> callback)
		{
			if (Server.current == null)
			{
				callback(new GetLeaderboardEntriesResponse { HasErrors = true });
				return;
			}
			var json = new Dictionary<string, object>();
			int rank = Server.Ranked(Server.players.Values).IndexOf(Server.current) + 1;
			foreach (string board in boards)
			{
				// Only the board coded LEADERBOARD gets an entry, and only when the player has a
				// MAX-SCORE (rank 0 means the player is missing from Ranked); GameSparks answers
				// for any listed leaderboard the player is on.
				if (board != "LEADERBOARD" || rank == 0) continue;
				var entry = new Dictionary<string, object>
				{
					{ "userName", Server.current.name }, { "rank", rank }, { "externalIds", new Dictionary<string, string> { { "FB", Server.current.fbId } } }
				};
				foreach (var pair in Server.current.max) entry[pair.Key] = pair.Value;
				json[board] = entry;
			}
			callback(new GetLeaderboardEntriesResponse { JSONString = JsonSerializer.Serialize(json) });
		}
	}
}
