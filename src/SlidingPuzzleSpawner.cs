/*
 * Holds the normal and hard sets of sliding-puzzle textures. For one house, it sets up the puzzle
 * variant that matches the difficulty and hides the other two variants in that house. The town
 * spawner also calls the hide helpers for houses that get no sliding puzzle.
 */
using Photon.Pun;
using System.Collections.Generic;
using UnityEngine;

public class SlidingPuzzleSpawner : MonoBehaviour
{
    /// <summary>
    /// One tile texture; its id gives its place in the solved order that SlidingPuzzle checks.
    /// </summary>
    [System.Serializable]
    public class SlidingTexture
    {
        public int id;
        public Texture Texture;
    }

    [System.Serializable]
    public class PossibleSlidingPuzzle
    {
        public Texture OriginalImage;
        public List<SlidingTexture> SlidingTextures;
    }

    public List<PossibleSlidingPuzzle> PossibleSlidingPuzzlesNormal;
    public List<PossibleSlidingPuzzle> PossibleSlidingPuzzlesHard;

    public void SetupPuzzle(House house)
    {
        // The index is drawn from the normal list's count but also indexes the hard list in the
        // hard setup, so that list needs at least as many entries.
        int puzzleToUse = RandomNumberGenerator.randomInt(0, PossibleSlidingPuzzlesNormal.Count);
        if (GameController.Difficulty == Difficulty.EASY)
        {
            house.GetComponentInChildren<PlaceOnlyPuzzle>().Setup(puzzleToUse);
            HideOthersNormal(house);
            HideOthersHard(house);
        } else if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            HideOthersEasy(house);
            HideOthersHard(house);
            house.GetComponentInChildren<SlidingPuzzle>().Setup(puzzleToUse);
        } else
        {
            HideOthersEasy(house);
            HideOthersNormal(house);
            house.GetComponentInChildren<SlidingPuzzleHard>().Setup(puzzleToUse);
        }
    }

    internal void HideOthersNormal(House house)
    {
        // SlidingPuzzleHard is a SlidingPuzzle too, so the normal one is found by its exact type.
        System.Array.Find(house.GetComponentsInChildren<SlidingPuzzle>(), puzzle => puzzle.GetType() == typeof(SlidingPuzzle)).Hide();
    }

    internal void HideOthersEasy(House house)
    {
        house.GetComponentInChildren<PlaceOnlyPuzzle>().Hide();
    }

    internal void HideOthersHard(House house)
    {
        house.GetComponentInChildren<SlidingPuzzleHard>().Hide();
    }
}
