/*
 * Fills a list with Steam leaderboard rows through a chain of asynchronous Steam call results.
 * Refresh looks the board up by name, the find callback stores the handle and requests entries,
 * and the download callback builds one prefab row per entry. Global boards ask for the entries
 * around the user and ask again for the top ten when that comes back empty. Friend boards ask for
 * friends' entries.
 */
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;


public class LeaderboardTable : MonoBehaviour
{

	public bool IsGlobal; // Is the leaderboard global or local to friends.
	public string LeaderboardName; // The name of the leaderboard.
	public LeaderboardEntry LeaderboardEntryPrefab;
	public GameObject ListLocation;

	/// <summary>
	/// Both call results are kept in fields so they are still referenced when Steam delivers the
	/// result; Refresh recreates them on each call.
	/// </summary>
	private CallResult<LeaderboardFindResult_t> LeaderboardFindResult;
	private CallResult<LeaderboardScoresDownloaded_t> LeaderboardResults;
	protected Callback<PersonaStateChange_t> PersonaStateChangeCallback;

	SteamLeaderboard_t Leaderboard;

	void OnEnable()
	{
	}

	public void Refresh()
	{
		// When SteamManager is not initialized, Refresh does nothing and the current rows stay.
		if (SteamManager.Initialized)
		{
			LeaderboardFindResult = new CallResult<LeaderboardFindResult_t>(OnLeaderboardFindResult);
			LeaderboardResults = new CallResult<LeaderboardScoresDownloaded_t>(OnLeaderboardDownloaded);
			SteamAPICall_t handle = SteamUserStats.FindLeaderboard(LeaderboardName);
			LeaderboardFindResult.Set(handle);
		}
	}

	private void GetScoresForLeaderboard(SteamLeaderboard_t leaderboard)
	{
		ELeaderboardDataRequest request = IsGlobal ? ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser : ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends;
		// The range -5 to 5 asks for up to five entries above the user and five below, so at most
		// eleven rows around the user.
		SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(leaderboard, request, -5, 5);
		LeaderboardResults.Set(handle);
	}

	private void OnLeaderboardDownloaded(LeaderboardScoresDownloaded_t results, bool fail)
	{
		if (fail)
		{
			Debug.Log("There was an error retrieving the Leaderboard.");
			return;
		}

		// When the around-user request returns no entries, the stored Leaderboard handle is reused
		// to request ranks 1 to 10, and OnLeaderboardDownloadedTopTen handles that result.
		if (IsGlobal && results.m_cEntryCount == 0)
		{
			LeaderboardResults = new CallResult<LeaderboardScoresDownloaded_t>(OnLeaderboardDownloadedTopTen);
			SteamAPICall_t topTenHandle = SteamUserStats.DownloadLeaderboardEntries(Leaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 10);
			LeaderboardResults.Set(topTenHandle);
			return;
		}

		CreateRecordForEntries(results);
	}

	private void OnLeaderboardDownloadedTopTen(LeaderboardScoresDownloaded_t results, bool fail)
	{
		if (fail)
		{
			Debug.Log("There was an error retrieving the Leaderboard.");
			return;
		}

		CreateRecordForEntries(results);
	}

	Dictionary<CSteamID, LeaderboardEntry> SteamNameCallbackDictionary = new Dictionary<CSteamID, LeaderboardEntry>();

	private void CreateRecordForEntries(LeaderboardScoresDownloaded_t results)
	{
		// Old rows are destroyed before new ones are added, so each successful download replaces
		// the list; a failed one leaves it as it was.
		foreach (Transform child in ListLocation.transform)
		{
			GameObject.Destroy(child.gameObject);
		}


		LeaderboardEntry_t entry = new LeaderboardEntry_t();

		for (int i = 0; i < results.m_cEntryCount; i++)
		{
			SteamUserStats.GetDownloadedLeaderboardEntry(results.m_hSteamLeaderboardEntries, i, out entry, null, 0);

			LeaderboardEntry listEntry = Instantiate(LeaderboardEntryPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
			listEntry.transform.SetParent(ListLocation.transform, worldPositionStays: false);

			// A friend's rank is the entry's position in the downloaded order, so the third entry
			// shows rank 3.
			int rank = IsGlobal ? entry.m_nGlobalRank : i + 1;

			// returns either the global rank or local friends rank
			listEntry.SetValues(rank, GetName(entry.m_steamIDUser, listEntry), entry.m_nScore);
		}

	}

	private string GetName(CSteamID steamuser, LeaderboardEntry listEntry)
	{
		string name = SteamFriends.GetFriendPersonaName(steamuser);

		// A name over 20 characters keeps its first 19 and gains "...", so a 25-character name
		// becomes 22 characters.
		if (name.Length > 20)
		{
			name = name.Substring(0, 19);
			name += "...";
		}
		return name;
	}

	private void OnLeaderboardFindResult(LeaderboardFindResult_t callback, bool fail)
	{
		if (fail)
		{
			Debug.Log("There was an error retrieving the Leaderboard.");
			return;
		}
		Leaderboard = callback.m_hSteamLeaderboard;
		GetScoresForLeaderboard(callback.m_hSteamLeaderboard);
	}
}
