using UnityEngine;

/// <summary>
/// Holds the kitchen's food clue for other scripts to reach.
/// </summary>
public class KitchenRoom : MonoBehaviour
{
    public FoodClue FoodClue;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
