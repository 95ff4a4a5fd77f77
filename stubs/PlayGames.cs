// Stand-in for the Play Games plug-in (google.service.game, GooglePlayGames) and for Firebase
// analytics: no sign-in, leaderboard or analytics service is reached. Each call prints one line with
// its arguments; the player is connected after login, and login raises gameEventHandler once with
// its outcome.
using UnityEngine;

namespace google.service.game
{
    public class GoogleGame
    {
        static readonly GoogleGame instance = new();
        bool connected;

        public event System.Action<int, string, string> gameEventHandler;

        public static GoogleGame Instance() => instance;

        public void login(bool interactive, bool forceLogin)
        {
            connected = true;
            Host.Print("play games: login");
            gameEventHandler?.Invoke(0, "login", "connected");
        }

        public bool isConnected() => connected;

        public void showLeaderboards() => Host.Print("play games: showLeaderboards");

        public void showAchievements() => Host.Print("play games: showAchievements");

        public void submitLeaderboardScore(string leaderboardId, long score) =>
            Host.Print("play games: submitLeaderboardScore " + leaderboardId + " " + score);
    }

    public class FirebaseAnalytic
    {
        static readonly FirebaseAnalytic instance = new();

        public static FirebaseAnalytic Instance() => instance;

        public void logEvent(string title, string detail) => Host.Print("analytics: logEvent " + title + ", " + detail);
    }
}

namespace GooglePlayGames
{
    // Imported by Share.cs only; nothing of it is used.
    static class Marker { }
}
