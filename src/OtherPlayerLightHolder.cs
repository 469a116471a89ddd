using UnityEngine;
using ExitGames.Client.Photon;

/// <summary>
/// Empty component; kept only as a marker in the scene.
/// </summary>
public class OtherPlayerLightHolder : MonoBehaviour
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
