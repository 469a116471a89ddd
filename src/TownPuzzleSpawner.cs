/*
 * Builds the town's puzzles on the client owning this view, unless the room already holds a
 * monster property. It picks locked houses for the map-plotting and sliding puzzles and hides
 * those puzzles in every other locked house. It then sets up locks, the monster and the clues.
 * Clue setup reads MonsterSpawner.currentMonster, so it has to follow SpawnMonster.
 */
using Photon.Pun;
using System.Collections.Generic;

public class TownPuzzleSpawner : MonoBehaviourPun
{
    public List<House> UnlockedHouses;
    public List<House> LockedHouses;
    private List<House> UsedPuzzleHouses = new List<House>();
    /// <summary>
    /// A working copy of LockedHouses; each puzzle removes the house it takes, so no house gets two
    /// puzzles.
    /// </summary>
    private List<House> PuzzleHouses;

    void Start()
    {
        // A monster room property means the town was already built for this room, so it is not
        // built again.
        if (PhotonNetwork.CurrentRoom.CustomProperties.ContainsKey("monster"))
        {
            return;
        }

        if (photonView.IsMine)
        {
            // Each puzzle draws a house from this list, so it needs one locked house per puzzle.
            PuzzleHouses = new List<House>(LockedHouses);
            SetupKeysAndLockedHouses();
            SpawnMapPlottingPuzzle();
            SpawnSlidingPuzzle();            
            SetupLocks();
            GetComponent<MonsterSpawner>().SpawnMonster();
            GetComponent<FoodClueSpawner>().SpawnFoodClues(MonsterSpawner.currentMonster.GetEats());

            GetComponent<BehaviourPuzzle>().GenerateAppropriateClue();

            GetComponent<LeavesBehindPuzzle>().GenerateAppropriateClue();
            LeavesBehindPuzzle leavesBehindPuzzle = GetComponent<LeavesBehindPuzzle>();
            List<LeaveBehindEnum> except = new List<LeaveBehindEnum>();
            except.Add(MonsterSpawner.currentMonster.GetLeavesBehind());
            // Hides every leaves-behind clue except the one for the spawned monster.
            leavesBehindPuzzle.HideOthers(except);
        }
    }

    private void SetupLocks()
    {
        GetComponent<LockSpawner>().SetupLocks();
    }

    private void SpawnMapPlottingPuzzle()
    {
        House useHouse = PuzzleHouses[RandomNumberGenerator.randomInt(0, PuzzleHouses.Count)];
        PuzzleHouses.Remove(useHouse);
        MapPlottingPuzzleSpawner mapPlottingPuzzleSpawner = GetComponent<MapPlottingPuzzleSpawner>();
        mapPlottingPuzzleSpawner.SetupPuzzle(useHouse.GetComponentInChildren<MapPlottingPuzzle>());
        // The houses left here include the one the sliding puzzle will use later, so the
        // map-plotting puzzle there is hidden too.
        PuzzleHouses.ForEach(house =>
        {
            mapPlottingPuzzleSpawner.HideOthers(house);
        });
        UsedPuzzleHouses.Add(useHouse);
    }

    private void SpawnSlidingPuzzle()
    {
        House useHouse = PuzzleHouses[RandomNumberGenerator.randomInt(0, PuzzleHouses.Count)];
        PuzzleHouses.Remove(useHouse);
        SlidingPuzzleSpawner slidingPuzzleSpawner = GetComponent<SlidingPuzzleSpawner>();

        slidingPuzzleSpawner.SetupPuzzle(useHouse);

        PuzzleHouses.ForEach(house =>
        {
            slidingPuzzleSpawner.HideOthersNormal(house);
            slidingPuzzleSpawner.HideOthersEasy(house);
            slidingPuzzleSpawner.HideOthersHard(house);
        });

        // The map-plotting house is in UsedPuzzleHouses by now, so its sliding puzzles are hidden
        // as well.
        UsedPuzzleHouses.ForEach(house =>
        {
            slidingPuzzleSpawner.HideOthersNormal(house);
            slidingPuzzleSpawner.HideOthersEasy(house);
            slidingPuzzleSpawner.HideOthersHard(house);
        });

        UsedPuzzleHouses.Add(useHouse);
    }

    private void SetupKeysAndLockedHouses()
    {
        GetComponent<HiddenHouseKeysPuzzleSpawner>().SetupPuzzle(UnlockedHouses, LockedHouses);
    }
}
