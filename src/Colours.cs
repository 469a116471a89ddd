/*
 * Defines the six game colours with localized names and display colours, and which two primaries
 * mix into each secondary. Colours builds the table in Awake, so lookups made before Awake find
 * nothing. GetColour indexes the table directly, and GetMixedColour scans it for the entry whose
 * mix pair matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class Colour
{
    public ColourEnum ColourEnum;
    public LocalizedString Name;
    public Color Color;
    public List<ColourEnum> ColoursToMix; //the two colours that you need to mix to make this colour

    /// <summary>
    /// The three-argument calls in Awake match this overload, which converts the Color to Color32
    /// and back and leaves ColoursToMix null.
    /// </summary>
    public Colour(ColourEnum colourEnum, LocalizedString name, Color32 color):this(colourEnum, name, color, null)
    {
        
    }
    
    public Colour(ColourEnum colourEnum, LocalizedString name, Color color, List<ColourEnum> coloursToMix)
    {
        ColourEnum = colourEnum;
        Name = name;
        Color = color;
        ColoursToMix = coloursToMix;
    }

    public bool IsCreatedBy(ColourEnum colour1, ColourEnum colour2)
    {
        // Order does not matter, but the two inputs must differ: (RED, BLUE) and (BLUE, RED) both
        // match VIOLET, while (RED, RED) matches nothing. A null ColoursToMix, as on the
        // primaries, never matches.
        return colour1 != colour2 && ColoursToMix != null && ColoursToMix.Contains(colour1) && ColoursToMix.Contains(colour2);
    }
}

public class Colours : MonoBehaviour
{
    public Dictionary<ColourEnum, Colour> ColourDictionary = new();

    void Awake()
    {
        ColourDictionary.Add(ColourEnum.RED, new Colour(ColourEnum.RED, new LocalizedString("Game", "red"), new Color(1f, 0f, 0f)));
        ColourDictionary.Add(ColourEnum.BLUE, new Colour(ColourEnum.BLUE, new LocalizedString("Game", "blue"), new Color(0f, 0f, 1f)));
        ColourDictionary.Add(ColourEnum.YELLOW, new Colour(ColourEnum.YELLOW, new LocalizedString("Game", "yellow"), new Color(1f, 1f, 0f)));
        ColourDictionary.Add(ColourEnum.GREEN, new Colour(ColourEnum.GREEN, new LocalizedString("Game", "green"), new Color(0f, 1f, 0f), new List<ColourEnum>(){ColourEnum.BLUE, ColourEnum.YELLOW}));
        ColourDictionary.Add(ColourEnum.ORANGE, new Colour(ColourEnum.ORANGE, new LocalizedString("Game", "orange"), new Color(1f, 0.5f, 0f), new List<ColourEnum>(){ColourEnum.YELLOW, ColourEnum.RED}));
        ColourDictionary.Add(ColourEnum.VIOLET, new Colour(ColourEnum.VIOLET, new LocalizedString("Game", "violet"), new Color(0.5f, 0f, 1f), new List<ColourEnum>(){ColourEnum.RED, ColourEnum.BLUE}));
    }

    public Colour GetColour(ColourEnum colour)
    {
        // Throws KeyNotFoundException for a colour that Awake did not add.
        return ColourDictionary[colour];
    }

    public Colour GetMixedColour(ColourEnum colour1, ColourEnum colour2)
    {
        foreach (var colourEntry in ColourDictionary)
        {
            Colour colour = colourEntry.Value;
            if (colour.IsCreatedBy(colour1, colour2))
            {
                return colour;
            }
        }

        // Null when no entry matches, for example for two equal colours or a primary paired with a
        // secondary.
        return null;
    }
}
