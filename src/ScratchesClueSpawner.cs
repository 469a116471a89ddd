using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns clues that point to the real monster
/// </summary>
public class ScratchesClueSpawner : MonoBehaviour
{

    private List<ScratchesSpawn> ScratchesSpawns;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Swaps door default materials with scratches materials
    /// </summary>
    public void Generate()
    {
        // The list is rebuilt from the scene on every call, so spawns removed by an earlier
        // medium-difficulty run come back.
        ScratchesSpawns = new List<ScratchesSpawn>(FindObjectsOfType<ScratchesSpawn>());
        // Difficulty 0 marks every spawn, 1 marks two distinct spawns, and any other value marks
        // one.
        if (GameController.Difficulty == Difficulty.EASY)
        {
            // Adds scratches to all spawns
            foreach (ScratchesSpawn scratch in ScratchesSpawns)
            {
                scratch.SetScratches();
            }
        }
        else if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            // Adds scratches to 2 spawns
            for (int i = 0; i < 2; i++)
            {
                // The upper bound equals the current count, so the index is taken as a valid index
                // into the shrinking list.
                var location = RandomNumberGenerator.randomInt(0, ScratchesSpawns.Count);
                ScratchesSpawns[location].SetScratches();
                // Removing the chosen spawn keeps the second pick from landing on the same door.
                // With fewer than two spawns, the loop indexes into an empty list.
                ScratchesSpawns.RemoveAt(location);
            }
        }
        else
        {
            // Adds scratches to one spawn
            var location = RandomNumberGenerator.randomInt(0, ScratchesSpawns.Count);
            // This throws when the scene holds no ScratchesSpawn.
            ScratchesSpawns[location].SetScratches();
        }
        
    }
}
