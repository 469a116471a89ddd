using UnityEngine;

public class Music : MonoBehaviour
{
    static Music instance;

    void Awake()
    {
        // set position to camera position, so sounds are good as 2D
        transform.position = Camera.main.transform.position;

        if (instance != null && instance != this)
        {
            // A copy loaded again with the scene destroys itself, so only one track plays.
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(gameObject);
    }
}
