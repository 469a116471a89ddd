using UnityEngine;

/// <summary>
/// Carries no behaviour yet.
/// </summary>
public class BonusItemSpawner : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
