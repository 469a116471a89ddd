/*
 * Sets up the lighthouse door puzzle by putting a symbol texture on each of nine door buttons and
 * filling a shared map from name to clue texture. On the owning client only, it then picks four
 * distinct clue names. Each name is marked as a correct button on the door controls. The names are
 * also handed, in order, to the candle, weight, chest and button clue spawners on the same
 * GameObject, so each sub-puzzle carries one part of the code.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.Localization;
using System.Collections.Generic;

public class LighthouseDoorPuzzleSpawner : MonoBehaviourPun
{
    public Renderer[] ButtonRenderers;
    public Renderer ConfirmButtonRenderer;

    public Texture Cross;
    public Texture Flower;
    public Texture LongLeaf;
    public Texture Moon;
    public Texture Person;
    public Texture Star;
    public Texture Triangle;
    public Texture ShortLeaf;
    public Texture Sun;

    public Texture BigLeafClue;
    public Texture StarClue;
    public Texture SunClue;
    public Texture MoonClue;
    public Texture PersonClue;
    public Texture FlowerClue;
    public Texture CrossClue;
    public Texture LongLeafClue;
    public Texture TrianglesClue;

    private LighthouseDoorControls LighthouseDoorControls;

    /// <summary>
    /// This map is static, so it outlives the instance. The Count check in Start fills it once and
    /// keeps the textures from the first instance that ran.
    /// </summary>
    public static Dictionary<string, Texture> CluesDictionary = new Dictionary<string, Texture>();

    void Start()
    {
        // This is looked up in Start, after the controls' Awake has already collected their
        // buttons.
        LighthouseDoorControls = FindObjectOfType<LighthouseDoorControls>();
        // Indices 0 to 8 must line up with the renderers assigned in the inspector; an array
        // shorter than nine throws.
        ButtonRenderers[0].material.SetTexture("_EmissionMap", Cross);
        ButtonRenderers[1].material.SetTexture("_EmissionMap", Flower);
        ButtonRenderers[2].material.SetTexture("_EmissionMap", LongLeaf);
        ButtonRenderers[3].material.SetTexture("_EmissionMap", Moon);
        ButtonRenderers[4].material.SetTexture("_EmissionMap", Person);
        ButtonRenderers[5].material.SetTexture("_EmissionMap", Star);
        ButtonRenderers[6].material.SetTexture("_EmissionMap", Triangle);
        ButtonRenderers[7].material.SetTexture("_EmissionMap", ShortLeaf);
        ButtonRenderers[8].material.SetTexture("_EmissionMap", Sun);
        // The confirm button gets no symbol.
        ConfirmButtonRenderer.material.SetTexture("_EmissionMap", null);

        if(CluesDictionary.Count == 0)
        {
            CluesDictionary.Add("BigLeaf", BigLeafClue);
            CluesDictionary.Add("Star", StarClue);
            CluesDictionary.Add("Sun", SunClue);
            CluesDictionary.Add("Moon", MoonClue);
            CluesDictionary.Add("Person", PersonClue);
            CluesDictionary.Add("Flower", FlowerClue);
            CluesDictionary.Add("Cross", CrossClue);
            CluesDictionary.Add("LongLeaf", LongLeafClue);
            CluesDictionary.Add("Triangle", TrianglesClue);
        }
        
        // Only the view owner picks the code. Other clients receive the correct buttons through
        // the buffered RPC.
        if (photonView.IsMine)
        {
            var nameOfClues = CreatePuzzle();
            // The list index ties each clue to one sub-puzzle: the first to candles, the second to
            // weights, the third to the chest and the fourth to the button clue.
            GetComponent<CandlePuzzleSpawner>().SpawnCandlePuzzle(nameOfClues[0]);
            GetComponent<WeightPuzzleSpawner>().SpawnWeightPuzzle(nameOfClues[1]);
            GetComponent<SimpleChestSpawner>().SpawnChestPuzzle(nameOfClues[2]);
            GetComponent<SimpleButtonClueSpawner>().SpawnButtonClue(nameOfClues[3]);
        }
    }

    void Update()
    {

    }

    public List<string> CreatePuzzle()
    {
        var returnedClues = new List<string>();
        var clues = new List<string>()
        {
            "BigLeaf",
            "Star",
            "Sun",
            "Moon",
            "Person",
            "Flower",
            "Cross",
            "LongLeaf",
            "Triangle"
        };

        // Each pick removes its name, so the four clues always differ and the list shrinks from
        // nine to five.
        for(int i = 0; i < 4; i++)
        {
            var clueIndex = RandomNumberGenerator.randomInt(0, clues.Count);
            var currentClue = clues[clueIndex];
            returnedClues.Add(currentClue);
            Debug.Log("Creating Clue for: " + currentClue);
            // This sends a buffered RPC, so late joiners also learn which buttons are correct.
            LighthouseDoorControls.SetCorrectButton(currentClue);
            clues.RemoveAt(clueIndex);
        }

        return returnedClues;
    }


}
