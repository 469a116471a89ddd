using UnityEngine;

/// <summary>
/// Keeps the first Menu across scene loads; later copies destroy their object.
/// </summary>
public class Menu : MonoBehaviour

{
    private static Menu instance;

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this);

        if (instance == null) {
            instance = this;
        } else
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
