using UnityEngine;

public class GameStateController : MonoBehaviour
{
    public static GameStateController instance;
    /// <summary>
    /// Keeps the first instance across scene loads and destroys any later copy.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
