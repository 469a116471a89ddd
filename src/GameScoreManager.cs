/*
 * Keeps a running score made of puzzle points plus a time score that starts at 2000 and drops by
 * one per second of started play. A difficulty bonus is added once at Start, and only the master
 * client counts down the time and publishes the total to the room's "score" property every second.
 */
using Photon.Realtime;
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameScoreManager: MonoBehaviourPun
{
    public float ScorePerPuzzle;
    public float normalBonus;
    public float hardBonus;

    private float Timescore = 2000f;
    private float PuzzleScore;

    private GameController GameController;

    // Start is called before the first frame update
    void Start()
    {
        GameController = FindObjectOfType<GameController>();
        if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            PuzzleScore += normalBonus;
        } else if (GameController.Difficulty == 2)
        {
            PuzzleScore += hardBonus;
        }

        if (PhotonNetwork.IsMasterClient)
        {
            StartCoroutine(SetScoreCoroutine());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (PhotonNetwork.IsMasterClient && GameController.Started)
        {
            Timescore -= Time.deltaTime;
        }
    }

    public void AddPuzzleScore()
    {
        PuzzleScore += ScorePerPuzzle;
    }

    IEnumerator SetScoreCoroutine()
    {
        while (true)
        {
            ExitGames.Client.Photon.Hashtable setValue = new ExitGames.Client.Photon.Hashtable();
            // Each part is truncated separately, e.g. PuzzleScore 150.7 and Timescore 1873.6 give
            // 150 + 1873 = 2023.
            var completeScore = (int) PuzzleScore + (int) Timescore;
            setValue.Add("score", completeScore);
            PhotonNetwork.CurrentRoom.SetCustomProperties(setValue);

            yield return new WaitForSeconds(1f);
        }
    }
}
