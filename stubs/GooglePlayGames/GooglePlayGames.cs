// Stand-in for Google Play Games for Unity (0.9.x): sign-in succeeds as one local player, Activate makes
// it Social.Active, a reported score is kept in memory (the best per board) and the leaderboard UI is
// printed. Also the bare types the vendored files under src/GooglePlayGames and src/Com name.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static bool DebugLogEnabled { get; set; }
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        bool signedIn;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback, bool silent) { signedIn = true; callback?.Invoke(true); }
        public void SignOut() => signedIn = false;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn && (!scores.TryGetValue(board, out long best) || score > best)) scores[board] = score;
            callback?.Invoke(signedIn);
        }

        public void ShowLeaderboardUI(string leaderboardId, Action<UIStatus> callback)
        {
            Debug.Log("[Google Play Games] leaderboard " + leaderboardId + ": " + (scores.TryGetValue(leaderboardId, out long s) ? s.ToString() : "no score"));
            callback?.Invoke(UIStatus.UserClosedUI);
        }
    }

    public interface TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder { public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration(); }
    }
    public enum UIStatus { Valid = 1, UserClosedUI = -6 }
    public enum CommonStatusCodes { Success = 0 }
    public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Multiplayer { public class Invitation { } }
namespace GooglePlayGames.Native.PInvoke { public class PlatformConfiguration { } }

namespace Com.Google.Android.Gms.Common.Api
{
    public class GoogleApiClient { }
    public class Status { }
    public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
