// Stand-in for the networking library (Photon PUN): one local client, no server; prefab pools and server settings.
using System.Collections.Generic;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public interface IPunPrefabPool
    {
        GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
        void Destroy(GameObject gameObject);
    }

    // Looks in ResourceCache, then Resources.Load; returns the copy INACTIVE (PhotonNetwork sets up the views, then activates it).
    public class DefaultPool : IPunPrefabPool
    {
        public readonly Dictionary<string, GameObject> ResourceCache = new Dictionary<string, GameObject>();

        public GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation)
        {
            if (prefabId == null || !ResourceCache.TryGetValue(prefabId, out GameObject res) || res == null)
            {
                res = prefabId == null ? null : Resources.Load(prefabId) as GameObject;
                if (res == null)
                {
                    Debug.LogError("DefaultPool failed to load \"" + prefabId + "\". Make sure it's in a \"Resources\" folder (or registered with Resources.Register), or in ResourceCache.");
                    return null;
                }
                ResourceCache[prefabId] = res;
            }
            bool wasActive = res.activeSelf;
            if (wasActive) res.SetActive(false);
            GameObject instance = UnityEngine.Object.Instantiate(res, position, rotation) as GameObject;
            if (wasActive) res.SetActive(true);
            return instance;
        }

        public void Destroy(GameObject gameObject)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    public class ServerSettings
    {
        public AppSettings AppSettings = new AppSettings();
        public bool StartInOfflineMode;
        public bool EnableSupportLogger;
        public bool RunInBackground = true;
    }
}

namespace Photon.Pun.UtilityScripts
{
    // Stand-in only: keeps the namespace (imported by src) in existence; src uses none of its members.
    public static class UtilityScriptsNamespace { }
}
