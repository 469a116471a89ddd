/*
 * Assigns an animal to each food clue so that no clue names the missing animal. The easy clues are
 * shuffled, and one goes to each of the four listed animals except the missing one. The remaining
 * easy clues, plus any normal and hard clues used at the current difficulty, get random picks from
 * every AnimalEnum value except the missing one. Clues not used at the current difficulty are
 * hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FoodClueSpawner : MonoBehaviour
{
    public List<NoPotionUseFoodClue> EasyClues;
    public List<NoPotionUseFoodClue> NormalClues;
    public List<NoPotionUseFoodClue> HardClues;

    public void SpawnFoodClues(AnimalEnum missingAnimal)
    {
        // Ordering by fresh Guids shuffles the list, so a different clue gets each fixed animal
        // every game. Only this copy is consumed below; EasyClues keeps every entry.
        var shuffledEasy = EasyClues.OrderBy(a => Guid.NewGuid()).ToList();
        
        // Each animal that is present takes the front clue and removes it. At least three easy
        // clues are needed, or four when the missing animal is none of these four, or indexing [0]
        // throws.
        if (missingAnimal != AnimalEnum.CHICKEN)
        {
            shuffledEasy[0].SetContains(AnimalEnum.CHICKEN);
            shuffledEasy.RemoveAt(0);
        }
        if (AnimalEnum.COW != missingAnimal)
        {
            shuffledEasy[0].SetContains(AnimalEnum.COW);
            shuffledEasy.RemoveAt(0);
        }
        if (AnimalEnum.PIG != missingAnimal)
        {
            shuffledEasy[0].SetContains(AnimalEnum.PIG);
            shuffledEasy.RemoveAt(0);
        }
        if (AnimalEnum.SHEEP != missingAnimal)
        {
            shuffledEasy[0].SetContains(AnimalEnum.SHEEP);
            shuffledEasy.RemoveAt(0);
        }

        // For example, with PIG missing this holds every other enum value, so no random assignment
        // below can name the pig.
        var possibleAnimals = GetPotentialFoodAnimal(missingAnimal);
        
        shuffledEasy.ForEach(foodClue =>
        {
            foodClue.SetContains(possibleAnimals[RandomNumberGenerator.randomInt(0, possibleAnimals.Count)]);
        });

        // EASY hides the normal and hard clues. MEDIUM fills the normal clues and hides the hard
        // ones. Any other difficulty fills both.
        switch (GameController.Difficulty)
        {
            case Difficulty.EASY:
            {
                NormalClues.ForEach(clue =>
                {
                    clue.GetComponent<HideableItem>().Hide();
                });
                HardClues.ForEach(clue =>
                {
                    clue.GetComponent<HideableItem>().Hide();
                });
                break;
            }
        
            case Difficulty.MEDIUM:
            {
                NormalClues.ForEach(foodClue =>
                {
                    foodClue.SetContains(possibleAnimals[RandomNumberGenerator.randomInt(0,possibleAnimals.Count)]);
                });
                HardClues.ForEach(clue =>
                {
                    clue.GetComponent<HideableItem>().Hide();
                });
                break;
            }

            default:
            {
                NormalClues.ForEach(foodClue =>
                {
                    foodClue.SetContains(possibleAnimals[RandomNumberGenerator.randomInt(0,possibleAnimals.Count)]);
                });
                HardClues.ForEach(foodClue =>
                {
                    foodClue.SetContains(possibleAnimals[RandomNumberGenerator.randomInt(0,possibleAnimals.Count)]);
                });
                break;
            }

        }
    }

    /// <summary>
    /// Keeps every AnimalEnum value except the given one, in declaration order.
    /// </summary>
    private List<AnimalEnum> GetPotentialFoodAnimal(AnimalEnum realMissingAnimal)
    {
        var animals = (AnimalEnum[])Enum.GetValues(typeof(AnimalEnum));
        var output = new List<AnimalEnum>();
        for (var i = 0; i < animals.Length; i++)
        {
            if (animals[i] != realMissingAnimal)
            {
                output.Add(animals[i]);
            }
        }

        return output;
    }
}
