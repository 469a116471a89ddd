using UnityEngine;

/// <summary>
/// Marker component for the exit room; it holds no logic.
/// </summary>
public class ExitRoom : MonoBehaviour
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
