/*
 * On the owning client, keeps five random coins from the inspector list visible for the COINS
 * bonus objective and hides the rest.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class CoinSpawner : MonoBehaviourPun
{
    public List<HideableItem> Coins;

    // Start is called before the first frame update
    void Start()
    {
        if (photonView.IsMine)
        {
            object bonusObjective;

            if (PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue("bonusObjective", out bonusObjective))
            {
                if ((BonusObjectiveEnum)bonusObjective == BonusObjectiveEnum.COINS)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        // Each removed coin escapes hiding and stays visible; the list needs at
                        // least five entries.
                        Coins.RemoveAt(RandomNumberGenerator.randomInt(0, Coins.Count));
                    }
                }
            }

            // Unlike the objective check, this runs even when the room has no "bonusObjective"
            // property, hiding every listed coin. With 12 coins and COINS, 7 are hidden.
            Coins.ForEach(coin => coin.Hide());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
