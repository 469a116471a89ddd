/*
 * Renames the object on every client, buffered so late joiners get the same name.
 */
using UnityEngine;
using Photon.Pun;

public class NameSetter : MonoBehaviourPun
{
    public void SetName(string name)
    {
        photonView.RPC("SetNameRPC", RpcTarget.AllBuffered, name);
    }

    [PunRPC]
    public void SetNameRPC(string name)
    {
        gameObject.name = name;
    }    
}
