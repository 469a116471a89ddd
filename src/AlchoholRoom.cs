using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Photon.Pun;

public class AlchoholRoom : MonoBehaviour
{
    private List<AlchoholSpawn> AlchoholSpawns;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A monster that does not drink gets Spawn(true) everywhere; otherwise difficulty sets how
    /// many spawns get Spawn(false).
    /// </summary>
    public void Spawn()
    {
        AlchoholSpawns = GetComponentsInChildren<AlchoholSpawn>().ToList<AlchoholSpawn>();
        if (MonsterSpawner.currentMonster.GetBehaviour() != BehaviourEnum.ALCHOHOL)
        {
            AlchoholSpawns.ForEach(spawn => spawn.Spawn(true));
        } 
        else if (GameController.Difficulty == Difficulty.EASY)
        {
            AlchoholSpawns.ForEach(spawn => spawn.Spawn(false));
        } else if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            // Needs at least three spawns, or the indexing throws.
            for (int i = 0; i < 3; i++)
            {
                int index = RandomNumberGenerator.randomInt(0, AlchoholSpawns.Count);
                AlchoholSpawns[index].Spawn(false);
                AlchoholSpawns.RemoveAt(index);
            }
            AlchoholSpawns.ForEach(spawn => spawn.Spawn(true));
        } else
        {
            int index = RandomNumberGenerator.randomInt(0, AlchoholSpawns.Count);
            AlchoholSpawns[index].Spawn(false);
            AlchoholSpawns.RemoveAt(index);
            AlchoholSpawns.ForEach(spawn => spawn.Spawn(true));
        }
    }
}
