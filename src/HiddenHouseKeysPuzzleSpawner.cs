/*
 * Pairs each open house with a locked one. A randomly chosen key inside open house i gets id i +
 * 1, and its other keys are hidden. Every door of a random locked house is then locked with that
 * same id.
 */
using System.Collections.Generic;
using UnityEngine;

public class HiddenHouseKeysPuzzleSpawner : MonoBehaviour
{
    public void SetupPuzzle(List<House> openHouses, List<House> lockedHouses)
    {
        for (int i = 0; i < openHouses.Count; i++)
        {
            HideKey(openHouses[i],i + 1);
            // LockDoor removes the chosen house from the caller's list, so no house is locked
            // twice. lockedHouses therefore needs at least as many entries as openHouses.
            LockDoor(lockedHouses, i + 1);
        }
    }

    private void HideKey(House openHouse, int keyId)
    {
        var keys = new List<Key>(openHouse.gameObject.GetComponentsInChildren<Key>());
        var key = keys[RandomNumberGenerator.randomInt(0,keys.Count)];
        key.SetupKey(keyId);
        // The chosen key leaves the list so that only the unused keys are hidden.
        keys.Remove(key);
        keys.ForEach(key =>
        {
            key.GetComponent<HideableItem>().Hide();
        });
    }

    private void LockDoor(List<House> lockedHouses, int keyId)
    {
        var house = lockedHouses[RandomNumberGenerator.randomInt(0,lockedHouses.Count)];
        house.Doors.ForEach(door =>
        {
            door.LockDoor(keyId);
        });
        lockedHouses.Remove(house);
    }
}
