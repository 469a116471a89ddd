/*
 * Data holder linking a painting value to its texture, related book clue keys and a localized
 * description.
 */
using UnityEngine;
using UnityEngine.Localization;


public class PaintingClue : MonoBehaviour
{
    public PaintingEnum PaintingEnum;
    public Texture Texture;
    public System.Collections.Generic.List<string> BookClues;
    public LocalizedString DescriptionString;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
