/*
 * Picks a random weight clue for the current difficulty and builds a weight room from its text and
 * answer. The clue is then removed, so later rooms from this spawner do not repeat it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class WeightRoomPuzzleSpawner : MonoBehaviour
{
    [Serializable]
    public class WeightClue
    {
        public string ClueString;

        public int Answer;
    }

    public List<WeightClue> EasyWeightClues = new List<WeightClue>();

    public List<WeightClue> NormalWeightClues = new List<WeightClue>();

    public List<WeightClue> HardWeightClues = new List<WeightClue>();

    public void SpawnWeightPuzzle(MazeRoom room)

    {

        // EASY and MEDIUM use their own lists; every other difficulty uses the hard list.
        switch (GameController.Difficulty)

        {        
            case Difficulty.EASY:
                {
                    var clue = EasyWeightClues[RandomNumberGenerator.randomInt(0, EasyWeightClues.Count)];
                    room.CreateWeightRoom(clue.ClueString,  clue.Answer);
                    // Each call shrinks the list by one, so each difficulty needs at least as many
                    // clues as rooms spawned with it.
                    EasyWeightClues.Remove(clue);
                    break;
                }
            
            case Difficulty.MEDIUM:
                {
                    var clue = NormalWeightClues[RandomNumberGenerator.randomInt(0, NormalWeightClues.Count)];
                    room.CreateWeightRoom(clue.ClueString, clue.Answer);
                    NormalWeightClues.Remove(clue);
                    break;

                }
            
            default:
                {
                    var clue = HardWeightClues[RandomNumberGenerator.randomInt(0, HardWeightClues.Count)];
                    room.CreateWeightRoom(clue.ClueString, clue.Answer);
                    HardWeightClues.Remove(clue);
                    break;

                }

        }
    }
}
