/*
 * Hides every animal of one kind on request: HideAnimal maps an AnimalEnum value to one of four
 * inspector-filled lists and calls Hide on each entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimalSpawnerV2 : MonoBehaviour
{
    public List<HideableItem> Chickens;
    public List<HideableItem> Pigs;
    public List<HideableItem> Cows;
    public List<HideableItem> Sheep;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void HideAnimal(AnimalEnum animalEnum)
    {
        switch (animalEnum)
        {
            case AnimalEnum.CHICKEN:
                HideAll(Chickens);
                break;
            case AnimalEnum.COW:
                HideAll(Cows);
                break;
            case AnimalEnum.PIG:
                HideAll(Pigs);
                break;
            case AnimalEnum.SHEEP:
                HideAll(Sheep);
                break;
            // Any other enum value hides nothing.
            default:
                break;
        }
    }

    private void HideAll(List<HideableItem> animals)
    {
        // Entries are hidden in list order, and the list passed in must already be assigned, since
        // ForEach is called on it directly.
        animals.ForEach(animal => animal.Hide());
    }
    
}
