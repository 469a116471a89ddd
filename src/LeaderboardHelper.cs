/*
 * Uploads a mission score to a Steam leaderboard in two asynchronous steps. AddNewScore(mission,
 * score) stores the score and looks up the board, then OnLeaderboardFindResult uploads it. The
 * score passes between the steps in the Score field, so a second call before the lookup returns
 * replaces the pending score.
 */
using Photon.Pun;
using Steamworks;
using UnityEngine;

public class LeaderboardHelper : MonoBehaviour
{
    private CallResult<LeaderboardFindResult_t> LeaderboardFindResult;
    private CallResult<LeaderboardScoreUploaded_t> LeaderboardAddResult;
    private int Score;
    private void OnEnable()
    {
        // The call results exist only when Steam was ready at enable time, and AddNewScore checks
        // the same flag before using them.
        if (SteamManager.Initialized)
        {
            LeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
            LeaderboardAddResult = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreAdded);

        }
        Score = 0;
    }

    public void AddNewScore(string mission, int score)
    {
        Score = score;
        if (!SteamManager.Initialized)
        {
            Debug.LogError("Steam manager is not initialized - cannot update score");
            return;
        }
        bool singlePlayer = PhotonNetwork.CurrentRoom.IsOffline;
        SteamAPICall_t handle = SteamUserStats.FindLeaderboard(GetLeaderboardName(mission, singlePlayer));
        LeaderboardFindResult.Set(handle);
    }

    /// <summary>
    /// Offline rooms count as single-player, so mission "Crypt" maps to "Crypt Single-player"
    /// offline and to "Crypt Multiplayer" otherwise.
    /// </summary>
    private string GetLeaderboardName(string mission, bool singlePlayer)
    {
        if (singlePlayer)
        {
            return mission +" Single-player";
        }
        return mission + " Multiplayer";
    }
    private void OnLeaderboardFindResult(LeaderboardFindResult_t callback, bool fail)
    {
        if (fail)
        {
            Debug.Log("There was an error retrieving the Leaderboard.");
            return;
        }

        AddNewScore(callback.m_hSteamLeaderboard);
    }

    private void OnLeaderboardScoreAdded(LeaderboardScoreUploaded_t uploadResult, bool fail)
    {
        if (fail)
        {
            Debug.Log("There was an error uploading a new score");
            return;
        }
        Debug.Log("Score has been updated");
    }

    private void AddNewScore(SteamLeaderboard_t leaderboard)
    {
        // KeepBest leaves the existing entry in place when it is better than Score, and no extra
        // detail data is attached.
        SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(leaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, Score, null, 0);
        LeaderboardAddResult.Set(handle);  
    }
}
