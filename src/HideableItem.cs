/*
 * Hides or shows this object on every client through buffered RPCs, so a later joiner replays them
 * and ends in the same state.
 */
using Photon.Pun;
using UnityEngine;

public class HideableItem : MonoBehaviourPun
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void Hide()
    {
        photonView.RPC("HideRPC", RpcTarget.AllBuffered);
    }

    [PunRPC]
    public void HideRPC()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        photonView.RPC("ShowRPC", RpcTarget.AllBuffered);
    }

    [PunRPC]
    public void ShowRPC()
    {
        gameObject.SetActive(true);
    }
}
