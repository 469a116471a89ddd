using UnityEngine;

/// <summary>
/// Holds spawn points and a prefab name for a map and key; this class has no logic of its own.
/// </summary>
public class MapAndKey : MonoBehaviour
{
    public GameObject MapSpawn;
    public GameObject KeySpawn;
    public string MapPrefabName;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
