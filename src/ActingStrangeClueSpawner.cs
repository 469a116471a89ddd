using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the acting-strange clues placed in the scene: easy shows them all, normal two and hard
/// one, and the rest are hidden. They are visible until hidden, so a monster that does not act
/// strange has them all hidden.
/// </summary>
public class ActingStrangeClueSpawner : MonoBehaviour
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

    /// <summary>
    /// Keeps as many clues as the difficulty allows and hides the rest.
    /// </summary>
    public void Generate()
    {
        // A copy is taken, so the serialized list keeps every clue.
        var toHide = new List<HideableItem>(Clues);

        if (GameController.Difficulty == Difficulty.EASY)
        {
            return;
        }

        int toKeep = GameController.Difficulty == Difficulty.MEDIUM ? 2 : 1;
        // The kept clues are removed from the list, so they are distinct and are not hidden.
        for (int i = 0; i < toKeep; i++)
        {
            toHide.RemoveAt(RandomNumberGenerator.randomInt(0, toHide.Count));
        }

        toHide.ForEach(clue => { clue.Hide(); });
    }

    /// <summary>
    /// Hides every acting-strange clue.
    /// </summary>
    public void Hide()
    {
        Clues.ForEach(clue => { clue.Hide(); });
    }
}
