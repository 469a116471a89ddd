/*
 * On the owning client, hides the brazier when a bonus objective is set and it is not
 * LIGHT_BRAZIERS; with no objective set, the brazier stays visible.
 */
using UnityEngine;
using Photon.Pun;

public class BrazierMazeSpawner : MonoBehaviourPun
{
    public Brazier Brazier;

    // Start is called before the first frame update
    void Start()
    {
        if (!photonView.IsMine) return;
        var bonusObjective = PhotonNetwork.CurrentRoom.CustomProperties["bonusObjective"];
        if (bonusObjective == null) { return; }
        if ((BonusObjectiveEnum)bonusObjective != BonusObjectiveEnum.LIGHT_BRAZIERS)
        {
            Brazier.GetComponent<HideableItem>().Hide();
        }
    }
}
