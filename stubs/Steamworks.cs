// Replacement for the Steamworks.NET platform SDK (namespace Steamworks) and its SteamManager: leaderboards, achievements and persona names kept in memory; call results are delivered on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    // Settable in the stand-in: false acts as if Steam failed to start.
    public static bool Initialized { get; set; } = true;
}

namespace Steamworks
{
    public struct CSteamID : IEquatable<CSteamID>
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public bool Equals(CSteamID other) => m_SteamID == other.m_SteamID;
        public override bool Equals(object obj) => obj is CSteamID other && Equals(other);
        public override int GetHashCode() => m_SteamID.GetHashCode();
        public static bool operator ==(CSteamID a, CSteamID b) => a.Equals(b);
        public static bool operator !=(CSteamID a, CSteamID b) => !a.Equals(b);
        public override string ToString() => m_SteamID.ToString();
    }

    public struct SteamAPICall_t : IEquatable<SteamAPICall_t>
    {
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
        public bool Equals(SteamAPICall_t other) => m_SteamAPICall == other.m_SteamAPICall;
        public override bool Equals(object obj) => obj is SteamAPICall_t other && Equals(other);
        public override int GetHashCode() => m_SteamAPICall.GetHashCode();
    }

    public struct SteamLeaderboard_t : IEquatable<SteamLeaderboard_t>
    {
        public ulong m_SteamLeaderboard;
        public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
        public bool Equals(SteamLeaderboard_t other) => m_SteamLeaderboard == other.m_SteamLeaderboard;
        public override bool Equals(object obj) => obj is SteamLeaderboard_t other && Equals(other);
        public override int GetHashCode() => m_SteamLeaderboard.GetHashCode();
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;
        public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
    }

    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodNone = 0, k_ELeaderboardUploadScoreMethodKeepBest = 1, k_ELeaderboardUploadScoreMethodForceUpdate = 2 }
    public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal = 0, k_ELeaderboardDataRequestGlobalAroundUser = 1, k_ELeaderboardDataRequestFriends = 2, k_ELeaderboardDataRequestUsers = 3 }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
    }

    public struct PersonaStateChange_t
    {
        public ulong m_ulSteamID;
        public int m_nChangeFlags;
    }

    // Declared by the game but never registered; kept as a type only.
    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);
        public Callback(DispatchDelegate func) { }
        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>(func);
    }

    // Delivers the result of one API call to its handler at the start of the next frame. Setting a
    // new call before delivery drops the earlier one, as the SDK does.
    public sealed class CallResult<T> where T : struct
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        APIDispatchDelegate func;
        int generation;
        bool active;

        public CallResult(APIDispatchDelegate func = null) { this.func = func; }
        public static CallResult<T> Create(APIDispatchDelegate func = null) => new CallResult<T>(func);

        public bool IsActive() => active;
        public void Cancel() { generation++; active = false; }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) this.func = func;
            int mine = ++generation;
            active = SteamStandIn.pending.ContainsKey(hAPICall.m_SteamAPICall);
            if (!active) return;
            EngineLoop.Post(() =>
            {
                if (mine != generation || !SteamStandIn.pending.TryGetValue(hAPICall.m_SteamAPICall, out var r)) return;
                active = false;
                // bIOFailure is always false here, while the SDK passes true when the call failed
                // in transport.
                if (r is T value) this.func?.Invoke(value, false);
            });
        }
    }

    public static class SteamUserStats
    {
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            var board = SteamStandIn.Board(pchLeaderboardName);
            // Any name is found here, and the board is created on first lookup. Steam's
            // FindLeaderboard reports m_bLeaderboardFound as 0 for a board that does not exist,
            // and only FindOrCreateLeaderboard creates one.
            return SteamStandIn.Complete(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t(board.id), m_bLeaderboardFound = 1 });
        }

        public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard) => SteamStandIn.Board(hSteamLeaderboard)?.name ?? "";
        public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard) => SteamStandIn.Board(hSteamLeaderboard)?.scores.Count ?? 0;

        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            var board = SteamStandIn.Board(hSteamLeaderboard);
            if (board == null) return SteamStandIn.Complete(new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore });
            CSteamID user = SteamStandIn.LocalUser;
            int previous = board.RankOf(user);
            // Keep-best treats a higher score as better on every board. A Steam leaderboard can
            // sort ascending, and then the lower score is kept.
            bool keepOld = eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest
                && board.scores.TryGetValue(user, out var old) && old.score >= nScore;
            if (!keepOld) board.Put(user, nScore, pScoreDetails?.Take(Math.Max(0, cScoreDetailsCount)).ToArray());
            return SteamStandIn.Complete(new LeaderboardScoreUploaded_t
            {
                m_bSuccess = 1, m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore,
                m_bScoreChanged = (byte)(keepOld ? 0 : 1), m_nGlobalRankNew = board.RankOf(user), m_nGlobalRankPrevious = previous,
            });
        }

        // Global: ranks start..end (1-based). GlobalAroundUser: start..end relative to the user's rank,
        // nothing if the user has no score. Friends: the user and friends that have a score, in rank order.
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            var board = SteamStandIn.Board(hSteamLeaderboard);
            var rows = new List<LeaderboardEntry_t>();
            int[][] details = Array.Empty<int[]>();
            if (board != null)
            {
                var ranked = board.Ranked();
                IEnumerable<int> ranks = Enumerable.Empty<int>();
                switch (eLeaderboardDataRequest)
                {
                    case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
                        ranks = RankRange(nRangeStart, nRangeEnd, ranked.Count);
                        break;
                    case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
                        int own = board.RankOf(SteamStandIn.LocalUser);
                        if (own > 0) ranks = RankRange(own + nRangeStart, own + nRangeEnd, ranked.Count);
                        break;
                    case ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends:
                        ranks = Enumerable.Range(1, ranked.Count).Where(r => ranked[r - 1].user == SteamStandIn.LocalUser || SteamStandIn.friends.Contains(ranked[r - 1].user));
                        break;
                }
                var picked = ranks.ToList();
                rows = picked.Select(r => new LeaderboardEntry_t { m_steamIDUser = ranked[r - 1].user, m_nGlobalRank = r, m_nScore = ranked[r - 1].score, m_cDetails = ranked[r - 1].details.Length }).ToList();
                details = picked.Select(r => ranked[r - 1].details).ToArray();
            }
            ulong handle = ++SteamStandIn.nextId;
            SteamStandIn.downloads[handle] = (rows.ToArray(), details);
            return SteamStandIn.Complete(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = hSteamLeaderboard, m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(handle), m_cEntryCount = rows.Count,
            });
        }

        static IEnumerable<int> RankRange(int start, int end, int count)
        {
            start = Math.Max(1, start); end = Math.Min(count, end);
            return start > end ? Enumerable.Empty<int>() : Enumerable.Range(start, end - start + 1);
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = default;
            if (!SteamStandIn.downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out var d) || index < 0 || index >= d.rows.Length) return false;
            pLeaderboardEntry = d.rows[index];
            if (pDetails != null)
                for (int i = 0; i < Math.Min(cDetailsMax, Math.Min(pDetails.Length, d.details[index].Length)); i++) pDetails[i] = d.details[index][i];
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (string.IsNullOrEmpty(pchName)) return false;
            // Any non-empty name is accepted here. Steam returns false for an achievement name
            // that the app does not define.
            SteamStandIn.achievements.Add(pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            // This always reports success, and an unknown name simply reads as not achieved. Steam
            // returns false for a name the app does not define.
            pbAchieved = SteamStandIn.achievements.Contains(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            SteamStandIn.storedAchievements.UnionWith(SteamStandIn.achievements);
            return true;
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => SteamStandIn.LocalName;

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            if (steamIDFriend == SteamStandIn.LocalUser) return SteamStandIn.LocalName;
            return SteamStandIn.names.TryGetValue(steamIDFriend, out string name) ? name : "[unknown]";
        }
    }

    // Stand-in only: the in-memory Steam account, leaderboards and achievements that tests set up and read.
    // Leaderboards rank higher scores first; equal scores keep the order they were first reached in.
    public static class SteamStandIn
    {
        internal sealed class Score { public CSteamID user; public int score; public int[] details; public long order; }

        internal sealed class LeaderboardData
        {
            public ulong id;
            public string name;
            public readonly Dictionary<CSteamID, Score> scores = new Dictionary<CSteamID, Score>();

            public void Put(CSteamID user, int score, int[] details) =>
                scores[user] = new Score { user = user, score = score, details = details ?? Array.Empty<int>(), order = ++nextOrder };
            public List<Score> Ranked() => scores.Values.OrderByDescending(s => s.score).ThenBy(s => s.order).ToList();
            public int RankOf(CSteamID user) => Ranked().FindIndex(s => s.user == user) + 1;
        }

        public static readonly CSteamID LocalUser = new CSteamID(76561197960265729UL);
        public static string LocalName { get; set; } = "Player";

        internal static readonly Dictionary<string, LeaderboardData> boards = new Dictionary<string, LeaderboardData>();
        internal static readonly Dictionary<CSteamID, string> names = new Dictionary<CSteamID, string>();
        internal static readonly HashSet<CSteamID> friends = new HashSet<CSteamID>();
        internal static readonly HashSet<string> achievements = new HashSet<string>();
        internal static readonly HashSet<string> storedAchievements = new HashSet<string>();
        internal static readonly Dictionary<ulong, object> pending = new Dictionary<ulong, object>();
        internal static readonly Dictionary<ulong, (LeaderboardEntry_t[] rows, int[][] details)> downloads = new Dictionary<ulong, (LeaderboardEntry_t[], int[][])>();
        internal static ulong nextId;
        static ulong nextUser = LocalUser.m_SteamID;
        static long nextOrder;

        // Achievements set with SetAchievement, and those sent with StoreStats.
        public static IReadOnlyCollection<string> Achievements => achievements;
        public static IReadOnlyCollection<string> StoredAchievements => storedAchievements;

        public static CSteamID AddUser(string name, bool friend = false)
        {
            var id = new CSteamID(++nextUser);
            names[id] = name;
            if (friend) friends.Add(id);
            return id;
        }

        // Sets a score outright (no keep-best), creating the leaderboard if needed.
        public static void SetScore(string leaderboard, CSteamID user, int score, int[] details = null) => Board(leaderboard).Put(user, score, details);

        public static int? GetScore(string leaderboard, CSteamID user) =>
            boards.TryGetValue(leaderboard, out var b) && b.scores.TryGetValue(user, out var s) ? s.score : (int?)null;

        public static void Reset()
        {
            boards.Clear(); names.Clear(); friends.Clear(); achievements.Clear(); storedAchievements.Clear();
            pending.Clear(); downloads.Clear();
            nextId = 0; nextUser = LocalUser.m_SteamID; nextOrder = 0;
            LocalName = "Player";
            SteamManager.Initialized = true;
        }

        internal static LeaderboardData Board(string name)
        {
            if (!boards.TryGetValue(name, out var b)) boards[name] = b = new LeaderboardData { id = ++nextId, name = name };
            return b;
        }

        internal static LeaderboardData Board(SteamLeaderboard_t handle) => boards.Values.FirstOrDefault(b => b.id == handle.m_SteamLeaderboard);

        internal static SteamAPICall_t Complete(object result)
        {
            ulong id = ++nextId;
            pending[id] = result;
            return new SteamAPICall_t(id);
        }
    }
}
