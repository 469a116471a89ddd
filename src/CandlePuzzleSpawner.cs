using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// Sets up the candle burning puzzle of the lighthouse: keeps one of the candle puzzles, gives it a
/// random burning order and puts the door symbol clue in its chest.
/// </summary>
public class CandlePuzzleSpawner : MonoBehaviourPun
{
    /// <summary>
    /// One is chosen at random and the others are hidden.
    /// </summary>
    public List<BurnCandlePuzzle> Puzzles;

    private const int CandlesInOrder = 3;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only the owner calls this; every change goes out as a buffered RPC so late joiners get the
    /// same puzzle.
    /// </summary>
    public void SpawnCandlePuzzle(string clueName)
    {
        int puzzleIndex = RandomNumberGenerator.randomInt(0, Puzzles.Count);
        BurnCandlePuzzle puzzle = Puzzles[puzzleIndex];
        for (int i = 0; i < Puzzles.Count; i++)
        {
            if (i != puzzleIndex)
            {
                Puzzles[i].photonView.RPC("HidePuzzle", RpcTarget.AllBuffered);
            }
        }

        puzzle.photonView.RPC("SetOrder", RpcTarget.AllBuffered, CreateOrder(puzzle.Candles.Count));

        puzzle.Chest.Contains.GetComponent<ButtonClue>().SetupClue(clueName);
    }

    /// <summary>
    /// Three different candle indexes. The first must end up tallest and the last shortest, so
    /// the last is burned longest.
    /// </summary>
    private int[] CreateOrder(int candleCount)
    {
        var candles = new List<int>();
        for (int i = 0; i < candleCount; i++)
        {
            candles.Add(i);
        }

        // Needs at least three candles.
        int[] order = new int[CandlesInOrder];
        for (int i = 0; i < CandlesInOrder; i++)
        {
            int index = RandomNumberGenerator.randomInt(0, candles.Count);
            order[i] = candles[index];
            candles.RemoveAt(index);
        }

        return order;
    }
}
