using UnityEngine;

/// <summary>
/// A marker type, so FindObjectsOfType can find bone clues already placed in the scene.
/// </summary>
public class Bone : MonoBehaviour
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
