/*
 * Marks scratch spawn points among the child objects when the current monster's behaviour is
 * SCRATCHS. The count depends on difficulty: all of them on easy, two different ones on medium,
 * and one otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScratchesRoom : MonoBehaviour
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

    public void Setup()
    {
        // The spawns are gathered in Setup rather than Start, so the list is ready whenever Setup
        // is called.
        ScratchesSpawns = GetComponentsInChildren<ScratchesSpawn>().ToList(); 
        
        if (MonsterSpawner.currentMonster.GetBehaviour() == BehaviourEnum.SCRATCHS)
        {
            if (GameController.Difficulty == Difficulty.EASY)
            {
                ScratchesSpawns.ForEach(spawn =>
                {
                    spawn.SetScratches();
                });
            }
            else if (GameController.Difficulty == Difficulty.MEDIUM)
            {
                // RemoveAt after each pick keeps the second draw from choosing the same spawn, so
                // at least two spawns are needed.
                for (int i = 0; i < 2; i++)
                {
                    int randomIndex = RandomNumberGenerator.randomInt(0, ScratchesSpawns.Count);
                    ScratchesSpawns[randomIndex].SetScratches();
                    ScratchesSpawns.RemoveAt(randomIndex);
                }
            }
            else
            {
                // Any difficulty other than easy or medium marks a single random spawn.
                int randomIndex = RandomNumberGenerator.randomInt(0, ScratchesSpawns.Count);
                ScratchesSpawns[randomIndex].SetScratches();
            }
        }
    }
}
