using UnityEngine;

/// <summary>
/// A marker type, so ScreamBookSpawner can find the placeholder diary positions.
/// </summary>
public class ScreamDiary : MonoBehaviour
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
