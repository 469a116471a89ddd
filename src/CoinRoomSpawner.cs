/*
 * On the owning client, keeps five random coins visible when the bonus objective is COINS and
 * hides every other coin; with no objective or any other objective, all coins are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class CoinRoomSpawner : MonoBehaviourPun
{
    public List<HideableItem> Coins;

    // Start is called before the first frame update
    void Start()
    {
        if (!photonView.IsMine) return;
        var bonusObjective = PhotonNetwork.CurrentRoom.CustomProperties["bonusObjective"];
        if (bonusObjective != null && (BonusObjectiveEnum)bonusObjective == BonusObjectiveEnum.COINS)
        {
            SpawnCoins();
        }
        HideRemainingCoins();
    }

    private void SpawnCoins()
    {
        // Each pass takes one coin off the hide list. With fewer than five coins the list runs
        // empty, and RemoveAt throws.
        for (int i = 0; i < 5; i++)
        {
            Coins.RemoveAt(RandomNumberGenerator.randomInt(0, Coins.Count));
        }
    }

    private void HideRemainingCoins()
    {
        Coins.ForEach(coin => { coin.Hide(); });
    }
}
