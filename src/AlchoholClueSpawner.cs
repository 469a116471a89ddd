using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the alcohol clues already placed in the scene: easy shows them all, normal two and hard
/// one, and the rest are hidden. When the monster does not drink, the same number can still show
/// as fakes from normal difficulty on.
/// </summary>
public class AlchoholClueSpawner : MonoBehaviour
{
    private List<AlchoholItem> AlchoholItems;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shows the alcohol clues for a monster that drinks, as many as the game's difficulty allows.
    /// </summary>
    public void Generate()
    {
        ShowForDifficulty(GameController.Difficulty);
    }

    /// <summary>
    /// Shows alcohol clues for a monster that does not drink. Easy shows none; from normal on
    /// they show as they would for a drinker, and are recorded as a fake clue for the report.
    /// </summary>
    /// <param name="difficulty">The difficulty: 0 easy, 1 normal, 2 hard</param>
    public void GenerateWithFake(int difficulty)
    {
        if (difficulty == Difficulty.EASY)
        {
            Hide();
            return;
        }

        ShowForDifficulty(difficulty);

        FindObjectOfType<FakeClueAppender>().AppendFakeClue("fake_alcohol_clue", new Dictionary<string, string>());
    }

    /// <summary>
    /// Hides every alcohol clue in the scene.
    /// </summary>
    public void Hide()
    {
        // Every AlchoholItem needs a HideableItem, or the Hide call throws.
        AlchoholItems = new List<AlchoholItem>(FindObjectsOfType<AlchoholItem>());

        foreach (AlchoholItem alchohol in AlchoholItems)
        {
            alchohol.GetComponent<HideableItem>().Hide();
        }
    }

    /// <summary>
    /// Difficulty 0 keeps every clue, 1 keeps two distinct ones and any other value one; the
    /// others are hidden.
    /// </summary>
    private void ShowForDifficulty(int difficulty)
    {
        AlchoholItems = new List<AlchoholItem>(FindObjectsOfType<AlchoholItem>());

        if (difficulty == Difficulty.EASY)
        {
            return;
        }

        int toKeep = difficulty == Difficulty.MEDIUM ? 2 : 1;
        // Removing the kept clues from the list leaves the ones to hide, and keeps a second pick
        // from landing on the same clue.
        for (int i = 0; i < toKeep; i++)
        {
            AlchoholItems.RemoveAt(RandomNumberGenerator.randomInt(0, AlchoholItems.Count));
        }

        AlchoholItems.ForEach(alchohol => { alchohol.GetComponent<HideableItem>().Hide(); });
    }
}
