/*
 * Opens the chest once, on each client, when every weight button holds its target weight; with an
 * empty button list it opens on the first frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeightPuzzle : MonoBehaviour
{
    public List<WeightButton> WeightButtons;
    public AutoOpenChest Chest;
    private bool Complete;

    void Start()
    {
    }

    void Update()
    {
        if (!Complete)
        {
            for (int i = 0; i < WeightButtons.Count; i++)
            {
                if (!WeightButtons[i].HasCorrectWeight())
                {
                    return;
                }
            }
            Chest.OpenRPC();
            Complete = true;
        }
    }
}
