/*
 * Holds the authored map-plotting puzzles, each a map texture plus clues that carry a numeric
 * answer, text and a direction. It starts a puzzle by passing a random index to
 * MapPlottingPuzzle.Setup.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Photon.Pun;
using UnityEngine;

public class MapPlottingPuzzleSpawner : MonoBehaviourPun
{
    [Serializable]
    public class PlotClue
    {
        public int Answer;
        public string clueTextString;
        
        public string clueDirectionString;
    }
    
    [Serializable]
    public class PlottingPuzzle
    {
        public Texture MapTexture;

        public List<PlotClue> plotClues;
    }
    
    public List<PlottingPuzzle> PossiblePuzzles;

    public void SetupPuzzle(MapPlottingPuzzle mapPlottingPuzzle)
    {
        int puzzleNumber = RandomNumberGenerator.randomInt(0, PossiblePuzzles.Count);

        mapPlottingPuzzle.Setup(puzzleNumber);

    }

    /// <summary>
    /// Hides the first MapPlottingPuzzle found under the given house; the house must contain one.
    /// </summary>
    internal void HideOthers(House house)
    {
        var plottingPuzzle = house.GetComponentInChildren<MapPlottingPuzzle>();
        plottingPuzzle.Hide();
    }
}
