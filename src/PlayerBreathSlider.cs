using UnityEngine;

/// <summary>
/// Has no behaviour of its own; it only marks the object it is attached to.
/// </summary>
public class PlayerBreathSlider : MonoBehaviour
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
