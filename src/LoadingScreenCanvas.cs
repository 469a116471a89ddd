/*
 * Keeps the first loading-screen canvas alive across scene loads; any later copy destroys its own
 * GameObject in Awake.
 */
using UnityEngine;

public class LoadingScreenCanvas : MonoBehaviour
{
    private static LoadingScreenCanvas instance;

    private void Awake()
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
}
