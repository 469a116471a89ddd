using UnityEngine;

/// <summary>
/// Holds the two hideable pieces and the size and style chosen for this pairing.
/// </summary>
public class MimicAndChest : MonoBehaviour
{
    public HideableItem Mimic;
    public HideableItem Chest;

    public MimicSize MimicSize;
    public MimicStyle MimicStyle;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
