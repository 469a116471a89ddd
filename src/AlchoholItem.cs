using UnityEngine;

/// <summary>
/// A marker type, so AlchoholClueSpawner can find the alcohol clues already placed in the scene.
/// </summary>
public class AlchoholItem : MonoBehaviour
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
