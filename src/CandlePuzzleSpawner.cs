using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// Sets up the candle burning puzzle of the lighthouse: keeps one of the candle puzzles, gives it a
/// random burning order written on a note, puts the door symbol clue in its chest and, from
/// difficulty 2, takes the candles off their holders and hides them around the map.
/// </summary>
public class CandlePuzzleSpawner : MonoBehaviourPun
{
    /// <summary>
    /// One is chosen at random and the others are hidden.
    /// </summary>
    public List<BurnCandlePuzzle> Puzzles;

    /// <summary>
    /// Gets the order as "first", "second" and "third", each a candle number starting at 1.
    /// </summary>
    public NoteTextHandler OrderNote;

    /// <summary>
    /// Loose candles to place on the holders. From difficulty 2 one per holder of the chosen
    /// puzzle stays, picked at random, so there must be at least that many; all others are hidden.
    /// </summary>
    public List<HideableItem> LooseCandles;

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

        int[] order = CreateOrder(puzzle.Candles.Count);
        puzzle.photonView.RPC("SetOrder", RpcTarget.AllBuffered, order);
        SetupNote(order);

        puzzle.Chest.Contains.GetComponent<ButtonClue>().SetupClue(clueName);

        SetupCandles(puzzle);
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

    private void SetupNote(int[] order)
    {
        var dic = new Dictionary<string, string>
        {
            { "first", (order[0] + 1).ToString() },
            { "second", (order[1] + 1).ToString() },
            { "third", (order[2] + 1).ToString() }
        };

        OrderNote.photonView.RPC("SetupTextWithDicRPC", RpcTarget.AllBuffered, "candle_order", dic);
    }

    /// <summary>
    /// Below difficulty 2 the candles start on their holders and the loose ones are hidden.
    /// Otherwise the holders are emptied and one loose candle per holder is left to find.
    /// </summary>
    private void SetupCandles(BurnCandlePuzzle puzzle)
    {
        if (GameController.Difficulty < 2)
        {
            LooseCandles.ForEach(candle => candle.Hide());
            return;
        }

        puzzle.Candles.ForEach(holder => holder.photonView.RPC("removeCandle", RpcTarget.AllBuffered));

        for (int i = 0; i < puzzle.Candles.Count; i++)
        {
            // Removing the kept candle from the list leaves only the unused ones to hide.
            LooseCandles.RemoveAt(RandomNumberGenerator.randomInt(0, LooseCandles.Count));
        }

        LooseCandles.ForEach(candle => candle.Hide());
    }
}
