using Photon.Pun;
using UnityEngine;

/// <summary>
/// A bonus item whose use has no effect and whose reward is a fixed 100.
/// </summary>
public class ClueBonusItem : Item, IBonusItem
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Use()
    {
    }

    public int GetReward()
    {
        return 100;
    }
}
