/*
 * Tracks a house's doors and candles and chooses which door to use to reach the house. Awake
 * collects the child doors in shuffled order, along with the child candles. GetBestDoor prefers
 * any open door; otherwise it takes the unlocked door nearest the house's origin. It returns null
 * when every door is both closed and locked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class House : MonoBehaviour
{
    public House LockedBy;
    public GameObject LockedNoteLocation;
    public List<OpenDoor> Doors;
    public TorchLitCandles[] Candles;
    public GameObject DemonMoveInsideLocation;

    // Start is called before the first frame update
    void Awake()
    {
        Doors = new List<OpenDoor>(transform.GetComponentsInChildren<OpenDoor>());
        // Sorting by random keys shuffles the doors, so the door picked in a distance tie varies
        // from game to game.
        Doors = Doors.OrderBy(a => RandomNumberGenerator.RandomGenerator.Next()).ToList();
        Candles = transform.GetComponentsInChildren<TorchLitCandles>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Returns true as soon as any child candle is on, and false when the house has no candles.
    /// </summary>
    public bool HasLitCandle()
    {
        for (int i = 0; i < Candles.Length; i++) {
            if (Candles[i].on)
            {
                return true;
            }
        }
        return false;
    }

    public TorchLitCandles GetLitCandle()
    {
        for (int i = 0; i < Candles.Length; i++)
        {
            if (Candles[i].on)
            {
                return Candles[i];
            }
        }
        return null;
    }

    /// <summary>
    /// An open door wins regardless of distance and is chosen at random among the open doors.
    /// Unlocked doors are ranked by distance only when none is open.
    /// </summary>
    public OpenDoor GetBestDoor()
    {
        List<OpenDoor> unlockedDoors = new List<OpenDoor>();
        List<OpenDoor> openedDoors = new List<OpenDoor>();

        Doors.ForEach(door =>
        {
            if (door.isOpen)
            {
                openedDoors.Add(door);
            }
        });
        if (openedDoors.Count>0)
        {
            return openedDoors[RandomNumberGenerator.randomInt(0,openedDoors.Count)];
        }

        
        Doors.ForEach(door =>
        {
            if (!door.isLocked)
            {
                unlockedDoors.Add(door);
            }
        });
        
        return FindClosestDoor(unlockedDoors);
    }

    /// <summary>
    /// The first door sets the baseline and is replaced only by a strictly smaller distance, so
    /// ties go to the earlier door in the list. For example, distances 4, 3, 3 pick the second
    /// door. Returns null for an empty list.
    /// </summary>
    private OpenDoor FindClosestDoor(List<OpenDoor> doors)
    {
        if (doors.Count > 0)
        {
            OpenDoor selectedDoor = null;
            float closestDist = 0;

            foreach (OpenDoor door in doors)
            {
                float dist = Vector3.Distance(door.transform.position, transform.position);

                if (selectedDoor == null)
                {
                    selectedDoor = door;
                    closestDist = dist;
                } else if (dist < closestDist)
                {
                    selectedDoor = door;
                    closestDist = dist;
                }
            }

            return selectedDoor;
        }

        return null;
    }
}
