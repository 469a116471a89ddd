/*
 * Health potion that adds 100 health, counted under the healthPotion player property and shown
 * with the fakeHealthPotion display copy.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;

public class HealthPotion : Potion
{
    HealthBar HealthBar;

    private void Start()
    {
        base.Start();
        HealthBar = FindObjectOfType<HealthBar>(true);
    }

    public override string getPropertyName()
    {
        return "healthPotion";
    }

    public override string getFakeItemName()
    {
        return "fakeHealthPotion";
    }

    public override void Use()
    {
        // Nothing happens if the potion is already used or health is full, so none is spent at
        // full health.
        if (!Used && !HealthBar.IsFull())
        {
            Debug.Log("drinking health potion");
            HealthBar.Add(100);
            photonView.RPC("UseRPC", RpcTarget.All);
        }
    }
}
