using FogOfWarUWE;
using UnityEngine;

/// <summary>
/// Carries no behaviour yet.
/// </summary>
public class MushroomItem : MonoBehaviour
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
