/*
 * On the owning client, reads the room's bonusObjective property and hides mushrooms. With the
 * mushroom objective, one random mushroom stays visible and the rest are hidden; any other
 * objective hides them all. A missing property leaves every mushroom as it is.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class BonusItemRoom : MonoBehaviourPun
{
    public List<HideableItem> Mushrooms;

    // Start is called before the first frame update
    void Start()
    {
        if (!photonView.IsMine) return;
        var bonusObjective = PhotonNetwork.CurrentRoom.CustomProperties["bonusObjective"];
        if (bonusObjective == null) { return; }
        if ((BonusObjectiveEnum)bonusObjective == BonusObjectiveEnum.MUSHROOM)
        {
            SpawnMushrooms();
        }
        HideRemainingMushrooms();
    }

    private void SpawnMushrooms()
    {
        Mushrooms.RemoveAt(RandomNumberGenerator.randomInt(0, Mushrooms.Count));
    }

    private void HideRemainingMushrooms()
    {
        Mushrooms.ForEach(mushroom => { mushroom.Hide(); });
    }
}
