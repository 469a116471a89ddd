using Photon.Pun;
using UnityEngine;

/// <summary>
/// Plain data: a weight value and the button it is attached to.
/// </summary>
public class Weight : MonoBehaviourPun
{
    public float weight;
    public WeightButton AttachedTo;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
