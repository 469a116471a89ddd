/*
 * Puts this object on layer 9 once, when it starts.
 */
using UnityEngine;

public class EnableShadow : MonoBehaviour
{
    void Start()
    {
        gameObject.layer = 9;
    }
}
