using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Empty component; kept only as a marker in the scene.
/// </summary>
public class OtherPlayerItemHolder : MonoBehaviour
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
