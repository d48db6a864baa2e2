// Stand-in for Google Play Games (a sign-in and leaderboard service) and the empty types that the
// SDK files in src/ name. Log-in succeeds; failNextLogin makes the next one fail. ReportScore keeps
// the best score per board; ShowLeaderboardUI prints the board.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform ();
		public static bool failNextLogin;
		readonly PlayGamesLocalUser user = new PlayGamesLocalUser ();
		public readonly Dictionary<string, long> scores = new Dictionary<string, long> ();

		public static PlayGamesPlatform Activate () { Social.Active = Instance; return Instance; }
		public static void Reset () { Instance = new PlayGamesPlatform (); failNextLogin = false; }

		public ILocalUser localUser { get { return user; } }

		/// <summary>
		/// Nothing reaches Play Games services here: a score is only stored in scores when it beats
		/// the board's best, and the callback always gets true, where the real call can report
		/// false.
		/// </summary>
		public void ReportScore (long score, string board, Action<bool> callback) {
			if (!scores.TryGetValue (board, out long best) || score > best) scores [board] = score;
			Console.WriteLine ("[play games] score " + score + " posted to " + board);
			callback (true);
		}

		public void ShowLeaderboardUI (string leaderboardId) {
			Console.WriteLine ("[play games] leaderboard " + leaderboardId + ": " + (scores.TryGetValue (leaderboardId, out long best) ? "1. you " + best : "no scores"));
		}
	}

	public class PlayGamesLocalUser : ILocalUser {
		public bool authenticated { get; private set; }
		public void Authenticate (Action<bool> callback) {
			authenticated = !PlayGamesPlatform.failNextLogin;
			PlayGamesPlatform.failNextLogin = false;
			Console.WriteLine ("[play games] log-in " + (authenticated ? "succeeded" : "failed"));
			callback (authenticated);
		}
		public class PlayerStats {}
	}
}

namespace GooglePlayGames.Native.PInvoke { public class PlatformConfiguration {} }
namespace GooglePlayGames.BasicApi { public enum CommonStatusCodes { Success } public enum ResponseStatus { Success } }
namespace GooglePlayGames.BasicApi.Events { public interface IEvent {} }
namespace GooglePlayGames.BasicApi.Multiplayer { public class Invitation {} public class TurnBasedMatch {} }
namespace GooglePlayGames.BasicApi.Nearby { public struct EndpointDetails {} }
namespace GooglePlayGames.BasicApi.SavedGame { public interface ISavedGameMetadata {} }
namespace Com.Google.Android.Gms.Common.Api { public class Status {} public class PendingResult<R> {} public class GoogleApiClient {} }
namespace Com.Google.Android.Gms.Games.Stats { public class Stats_LoadPlayerStatsResultObject {} public class PlayerStats {} }
namespace ChartboostSDK { public class CBLocation {} public enum CBImpressionError { Internal } }
