using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// Torch state replicated over Photon RPCs. turnedOn mirrors whether the real torch light has
/// nonzero intensity.
/// </summary>
public class LightControls : MonoBehaviourPunCallbacks
{
    public bool turnedOn = false;
    public string FakeTorchKey;
    public Torchelight Torchlight;
    public Torchelight FakeTorch;

    // Start is called before the first frame update
    private void Start()
    {
        turnedOn = Torchlight.IntensityLight > 0;

        if (FakeTorch == null) {
            // Find the fake items
            ItemHolder ItemHolder = FindObjectOfType<ItemHolder>();
            // Only looked up when no fake torch was assigned; FakeTorchKey must exist in fakeItems
            // or this throws.
            FakeTorch = ItemHolder.fakeItems[FakeTorchKey]
                .Go.GetComponent<Torchelight>();
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void TurnOn()
    {
        // Sent to all clients including the sender, so local state changes only when the RPC
        // arrives back.
        photonView.RPC("TurnOnRPC", RpcTarget.All);
    }

    public void TurnOff()
    {
        photonView.RPC("TurnOffRPC", RpcTarget.All);
    }

    /// <summary>
    /// Copies only intensity; call after TurnOn so the held fake torch shows the lit value.
    /// </summary>
    public void SetupFakeTorch()
    {
        // Match the settings for the fake torch
        FakeTorch.IntensityLight = Torchlight.IntensityLight;
    }

    [PunRPC]
    public void TurnOnRPC()
    {
        Torchlight.IntensityLight = 1f;
        turnedOn = true;
    }

    [PunRPC]
    public void TurnOffRPC()
    {
        Torchlight.IntensityLight = 0f;
        turnedOn = false;
    }
}
