// Stand-ins for the online services the game reaches through the engine, which are not rebuilt here: the sign-in
// and leaderboard service (Social: a local player signs in, the best reported score per board is kept and printed
// when the board is shown) and the app store (UnityEngine.Purchasing.Store: it answers unpaid, so a purchase fails
// and nothing is granted; only a test's own call to AnswerPaid makes it answer paid).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated;
        public string userName = string.Empty;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            userName = "Local Player";
            Console.WriteLine("sign-in: " + userName);
            callback(true);
        }
    }

    public static class Social
    {
        static readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static LocalUser localUser = new LocalUser();

        internal static void Reset()
        {
            best.Clear();
            localUser = new LocalUser();
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!best.TryGetValue(board, out long old) || score > old) best[board] = score;
            Console.WriteLine("leaderboard: reported " + score + " to " + board);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> board in best)
            {
                Console.WriteLine("leaderboard " + board.Key + ": " + localUser.userName + " " + board.Value);
            }
            if (best.Count == 0) Console.WriteLine("leaderboard: no scores yet");
        }
    }
}

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static bool paid;

        /// <summary>For tests only: makes the store answer paid (true) or unpaid (false).</summary>
        public static void AnswerPaid(bool answer)
        {
            paid = answer;
        }

        public static void InitiatePurchase(string productId, Action<string> onPurchased, Action<string, string> onFailed)
        {
            if (paid)
            {
                Console.WriteLine("store: " + productId + " purchased");
                onPurchased(productId);
                return;
            }
            Console.WriteLine("store: purchase of " + productId + " failed: payment declined");
            onFailed(productId, "payment declined");
        }
    }
}
