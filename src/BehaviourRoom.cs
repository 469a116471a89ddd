using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds scene references only; no logic runs here.
/// </summary>
public class BehaviourRoom : MonoBehaviour
{
    public Material ScratchesMaterial;
    public ScratchesSpawn ScratchesSpawns;
    public List<AlchoholItem> AlchoholSpawns;

    // Start is called before the first frame update
    public void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
