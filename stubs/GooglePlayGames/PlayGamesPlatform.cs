// Stand-in for the Google Play Games plug-in's PlayGamesPlatform: a plain local leaderboard service.
using System;
using System.Collections.Generic;

namespace GooglePlayGames {
    /// <summary>
    /// Signs in a local player (unless a test sets RefuseSignIn), keeps the scores reported per
    /// leaderboard id and prints "Google Play: score &lt;n&gt; on &lt;id&gt;"; ShowLeaderboardUI prints
    /// each board's scores, best (lowest) first.
    /// </summary>
    public class PlayGamesPlatform {
        /// <summary>Set by a test, or by the setting RUBIK_GOOGLE_PLAY_OFFLINE=1 for the start program: sign-in fails.</summary>
        public static bool RefuseSignIn = Environment.GetEnvironmentVariable("RUBIK_GOOGLE_PLAY_OFFLINE") == "1";

        static PlayGamesPlatform instance;
        bool authenticated = false;
        Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

        public static PlayGamesPlatform Instance {
            get {
                if (instance == null) {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static PlayGamesPlatform Activate() {
            return Instance;
        }

        /// <summary>For tests: signed out, no scores, sign-in allowed.</summary>
        public static void TestReset() {
            instance = null;
            RefuseSignIn = false;
        }

        public void Authenticate(Action<bool> callback) {
            authenticated = !RefuseSignIn;
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            if (!authenticated) {
                callback(false);
                return;
            }
            List<long> boardScores;
            if (!scores.TryGetValue(board, out boardScores)) {
                boardScores = new List<long>();
                scores[board] = boardScores;
            }
            boardScores.Add(score);
            Console.WriteLine("Google Play: score " + score + " on " + board);
            callback(true);
        }

        public void ShowLeaderboardUI() {
            if (!authenticated) {
                Console.WriteLine("Google Play: not signed in");
                return;
            }
            if (scores.Count == 0) {
                Console.WriteLine("Google Play: no scores");
                return;
            }
            List<string> boards = new List<string>(scores.Keys);
            boards.Sort(StringComparer.Ordinal);
            foreach (string board in boards) {
                List<long> sorted = new List<long>(scores[board]);
                sorted.Sort();
                Console.WriteLine("Google Play: " + board + ": " + string.Join(" ", sorted));
            }
        }
    }
}
