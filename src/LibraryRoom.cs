using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Room whose clues stay visible only when the monster acts strange.
/// </summary>
public class LibraryRoom : MonoBehaviour
{
    public List<HideableItem> Clues;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Spawn()
    {
        // Takes one random clue out of the list before hiding, so it is the one left showing;
        // Clues must not be empty here.
        if (MonsterSpawner.currentMonster.GetBehaviour() == BehaviourEnum.ACTING_STRANGE)
        {
            int randomIndex = RandomNumberGenerator.randomInt(0, Clues.Count);
            Clues.RemoveAt(randomIndex);
        }

        Clues.ForEach(clue =>
        {
            clue.Hide();
        });
    }
}
