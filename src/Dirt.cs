using UnityEngine;

/// <summary>
/// A marker type, so FindObjectsOfType can find dirt piles already placed in the scene.
/// </summary>
public class Dirt : MonoBehaviour
{ 
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
