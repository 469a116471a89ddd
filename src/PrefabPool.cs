using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class PrefabPool : MonoBehaviour
{
    public List<GameObject> Prefabs;

    void Start()
    {
        // Only PUN's DefaultPool has a ResourceCache. Registering each prefab by name lets
        // PhotonNetwork.Instantiate find it. Two prefabs with the same name make Add throw.
        var DefaultPool = PhotonNetwork.PrefabPool as DefaultPool;

        if (DefaultPool != null && Prefabs != null)
        {
            foreach (GameObject prefab in Prefabs)
            {
                DefaultPool.ResourceCache.Add(prefab.name, prefab);
            }
        }
    }
}
