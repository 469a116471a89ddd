using UnityEngine;
using Photon.Pun;

/// <summary>
/// Flags that something outside this class sets while a player is looking at the object.
/// </summary>
public class Examinable : MonoBehaviour
{

    public bool IsLooking;
    public bool WasLooking;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
