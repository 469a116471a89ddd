using UnityEngine;

/// <summary>
/// Keeps this component when a new scene loads.
/// </summary>
public class DoNotDestroy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
