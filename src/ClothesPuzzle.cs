using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Completes the ghost once every clothing item has been dyed its target colour.
/// </summary>
public class ClothesPuzzle : MonoBehaviour
{

    public Ghost Ghost;
    public List<ClothingItem> Items;
    private bool Complete;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!Complete)
        {
            if (Items.All(item => item.isCorrect))
            {
                // Setting Complete first makes Ghost.SetComplete run only once.
                Complete = true;
                Ghost.SetComplete();
                Debug.Log("Dying puzzle complete!");
            }
        }
    }
}
