/*
 * Picks a random animal value that is not in an exclusion list, taking every value of AnimalEnum
 * as a candidate.
 */
using System;
using System.Collections.Generic;

public class PuzzleUtils
{
    public static AnimalEnum GetMissingAnimal(AnimalEnum realMissingAnimal)
    {
        List<AnimalEnum> usedAnimals = new List<AnimalEnum>();
        // Only this animal is excluded, so NONE can also be returned.
        usedAnimals.Add(realMissingAnimal);
        return GetMissingAnimal(usedAnimals);
    }

    public static AnimalEnum GetMissingAnimal(List<AnimalEnum> usedAnimals)
    {
        var animals = (AnimalEnum[])Enum.GetValues(typeof(AnimalEnum));
        var availableAnimals = new List<AnimalEnum>();
        for (int i = 0; i < animals.Length; i++)
        {
            if (!usedAnimals.Contains(animals[i]))
            {
                availableAnimals.Add(animals[i]);
            }
        }
        // If every value is excluded, the list is empty, Next(0, 0) gives 0, and the indexing
        // throws.
        return availableAnimals[RandomNumberGenerator.RandomGenerator.Next(0, availableAnimals.Count)];
    }
}
