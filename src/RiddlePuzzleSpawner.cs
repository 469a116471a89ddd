/*
 * Picks a random riddle and sets it up in a maze room with its clue, answer and wrong answers. The
 * riddle is then removed from the list, so this spawner gives each riddle out at most once.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class RiddlePuzzleSpawner : MonoBehaviour
{
    [System.Serializable]
    public class Riddle
    {
        public string ClueString;
        public string AnswerString;
        /// <summary>
        /// CreateRiddleRoom fills every answer slot but one from this list, so it needs at least
        /// that many entries.
        /// </summary>
        public List<string> WrongAnswerStrings;
    }

    public List<Riddle> Riddles = new List<Riddle>();

    
    public void SpawnRiddlePuzzle(MazeRoom room)
    {
        Riddle riddle = Riddles[RandomNumberGenerator.randomInt(0, Riddles.Count)];
        
        room.CreateRiddleRoom(riddle.ClueString, riddle.AnswerString, riddle.WrongAnswerStrings);
        
        // Removal happens after setup, so the riddle object stays usable for the call above.
        Riddles.Remove(riddle);
    }
}
