/*
 * Holds an empty hook for placing a math puzzle in a maze room; calling it does nothing.
 */
using UnityEngine;

public class MathPuzzleSpawner : MonoBehaviour
{
    public void SpawnMathPuzzle(MazeRoom room)
    {
    }
}
