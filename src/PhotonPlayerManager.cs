/*
 * Treats the character owned by this client, or any character when offline, as the local player:
 * it stores the character in the static LocalPlayerInstance and moves it and its children to layer
 * 8.
 */
using Photon.Pun;
using UnityEngine;

public class PhotonPlayerManager : MonoBehaviourPun
{
    public static GameObject LocalPlayerInstance;

    void Awake()
    {
        if (photonView.IsMine || !PhotonNetwork.IsConnected)
        {
            LocalPlayerInstance = gameObject;

            LayerApplier.SetLayerRecursively(gameObject, 8);

            CapsuleCollider capsuleCollider = gameObject.GetComponent<CapsuleCollider>();

            capsuleCollider.enabled = false;

            capsuleCollider.enabled = true;
        }
    }

    void Start()
    {
    }

    void Update()
    {
        
    }
}
