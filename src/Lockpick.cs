using UnityEngine;

/// <summary>
/// Empty component; any behaviour attached to it lives elsewhere.
/// </summary>
public class Lockpick : MonoBehaviour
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
