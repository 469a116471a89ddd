using UnityEngine;

/// <summary>
/// Empty behaviour with no logic yet, so it likely serves only to mark or find the object it sits
/// on.
/// </summary>
public class FiringPoint : MonoBehaviour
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
