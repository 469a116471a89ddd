using ProceduralWorlds.WaterSystem;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// Runs only on the owning client, so one player decides when a torch goes out.
/// </summary>
public class Extinguish : MonoBehaviourPun
{
    PWS_WaterSystem WaterSystem;
    Transform ExtinguishPoint;
    LightControls TorchScript;
    float timeSubmerged = 0f;
    // Start is called before the first frame update
    void Start()
    {
        WaterSystem = GameObject.FindObjectOfType<PWS_WaterSystem>();
        TorchScript = GetComponent<LightControls>();
        ExtinguishPoint = transform.Find("ExtinguishPoint");
    }

    // Update is called once per frame
    void Update()
    {
        if (base.photonView.IsMine && WaterSystem != null)
        {
            // Compares against the water object's own height, so the water surface is taken to be
            // flat at that y.
            if (this.ExtinguishPoint.position.y < WaterSystem.transform.position.y && TorchScript.turnedOn)
            {
                // The timer accumulates only while continuously submerged and lit; any frame above
                // water resets it.
                timeSubmerged += Time.deltaTime;

                // If enough time passed under water then turn the torch off.
                if (timeSubmerged >= 0.5f)
                {
                    // Turning off also resets the held copy through SetupFakeTorch so the player's
                    // view matches.
                    TorchScript.TurnOff();
                    TorchScript.SetupFakeTorch();
                    timeSubmerged = 0f;
                }
            }
            else
            {
                timeSubmerged = 0f;
            }
        }
    }
}
