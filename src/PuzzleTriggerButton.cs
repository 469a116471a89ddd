/*
 * Trigger button whose press reveals its room's puzzle items.
 */
using Photon.Pun;
using UnityEngine;

public class PuzzleTriggerButton : TriggerButton
{
    public RoomPrefab RoomPrefab;
        
    public override void DoPressedAction()
    {
        RoomPrefab.ShowPuzzleItems();
    }
}
