using UnityEngine;

/// <summary>
/// Static helpers for random numbers shared across the game.
/// </summary>
public class RandomNumberGenerator : MonoBehaviour
{
    public static System.Random RandomGenerator = new System.Random();

    public static int randomInt(int min, int max)
    {
        // The upper bound is excluded for ints, so randomInt(0, n) is a valid index into an array
        // of length n.
        return UnityEngine.Random.Range(min, max);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
