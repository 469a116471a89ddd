using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Represents a clue that shows a book and indicates which animals a monster eats
/// </summary>
public class EatsBookClue : Clue
{
    /// <summary>
    /// Generates the data used to make puzzle pieces
    /// </summary>
    /// <param name="animalSpawner">The animal spawner in the hospital</param>
    /// <returns>The PuzzleData</returns>
    public ClueType Generate(AnimalSpawner animalSpawner, bool tutorialEnabled)
    {
        // The value is compared as an AnimalEnum and passed in as the animal to leave out, so it
        // is the animal the monster eats.
        var eats = MonsterSpawner.currentMonster.GetEats();
        // The decoy animal is always different from the real one, except in the tutorial, where it
        // is fixed to CHICKEN.
        AnimalEnum missingAnimal = GetMissingAnimal(eats, tutorialEnabled);
        BookClue book = new BookClue { FakeAnimal = missingAnimal };
        // The real animal and the decoy each get one added to their spawned count. For example, 3
        // chickens spawned with CHICKEN chosen makes the book read 4.
        string chickens = ((eats == AnimalEnum.CHICKEN || missingAnimal == AnimalEnum.CHICKEN) ? animalSpawner.SpawnedChickens + 1 : animalSpawner.SpawnedChickens).ToString();
        string sheep = ((eats == AnimalEnum.SHEEP || missingAnimal == AnimalEnum.SHEEP) ? animalSpawner.SpawnedSheep + 1 : animalSpawner.SpawnedSheep).ToString();
        string cows = ((eats == AnimalEnum.COW || missingAnimal == AnimalEnum.COW) ? animalSpawner.SpawnedCows + 1 : animalSpawner.SpawnedCows).ToString();
        string pigs = ((eats == AnimalEnum.PIG || missingAnimal == AnimalEnum.PIG) ? animalSpawner.SpawnedPigs + 1 : animalSpawner.SpawnedPigs).ToString();
        book.Page0Front = "farmer_book_title";

        // These keys fill the placeholders on the localized page text. Renaming one here or in the
        // table breaks the substitution.
        var animalToMonsterEatData = new Dictionary<string, string>
        {
            { "chickens", chickens },
            { "sheep", sheep },
            { "cows", cows },
            { "pigs", pigs }
        };

        book.Page1Front = "farmer_book_page1";
        book.Page2Front = "farmer_book_page2";
        book.Page3Front = "farmer_book_page3";


        // Index 2 carries the counts, and the other nine entries stay empty, which gives one
        // dictionary per page side.
        book.localizationData = new[]
        {
            new Dictionary<string, string>(),
            new Dictionary<string, string>(),
            animalToMonsterEatData,
            new Dictionary<string, string>(),
            new Dictionary<string, string>(),
            new Dictionary<string, string>(),
            new Dictionary<string, string>(),
            new Dictionary<string, string>(),
            new Dictionary<string, string>(),
            new Dictionary<string, string>()
            
        };


        return book;
    }


    private AnimalEnum GetMissingAnimal(AnimalEnum realMissingAnimal, bool tutorialEnabled)
    {
        if (tutorialEnabled)
        {
            return AnimalEnum.CHICKEN;
        }

        // The enum values include NONE, which is left out with the real animal, so the decoy is
        // always one of the other animals.
        var animals = (AnimalEnum[])System.Enum.GetValues(typeof(AnimalEnum)); // All possible animals
        var possibleMissingAnimal = new List<AnimalEnum>();

        // Filter missing animal to check for
        for (int i = 0; i < animals.Length; i++)
        {
            if (animals[i] != realMissingAnimal && animals[i] != AnimalEnum.NONE)
            {
                possibleMissingAnimal.Add(animals[i]);
            }
        }

        // The upper bound of Next is exclusive, so every remaining animal can be chosen.
        return possibleMissingAnimal[RandomNumberGenerator.RandomGenerator.Next(0, possibleMissingAnimal.Count)];
    }
}
