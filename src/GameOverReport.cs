/*
 * Clears both text fields, then appends each real and each fake clue on its own line, with every
 * entry preceded by a newline.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class GameOverReport : MonoBehaviour
{
    public TextMeshProUGUI CluesField;
    public TextMeshProUGUI FakeCluesField;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SetupReport(List<string> clues, List<string> fakeClues)
    {
        CluesField.text = "";
        FakeCluesField.text = "";
        clues.ForEach(clue => CluesField.text += "\n" + clue);
        for(int i = 0; i < fakeClues.Count;++i)
        {
            FakeCluesField.text += "\n" + fakeClues[i];
        }
    }
}
