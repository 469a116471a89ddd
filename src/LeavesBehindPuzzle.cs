/*
 * Chooses which leave-behind trace spawns for the current monster and hides the unused trace
 * spawners. GenerateAppropriateClue reads the monster's trace and hands it to GenerateClue, which
 * generates only the matching spawner. HideOthers hides each spawner whose trace is not in the
 * given list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeavesBehindPuzzle : MonoBehaviour
{
    private LeaveBehindEnum LeavesBehind;
    private HornClueSpawner HornClueSpawner;
    private BoneClueSpawner BoneClueSpawner;
    private DirtClueSpawner DirtClueSpawner;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GenerateAppropriateClue()
    {
        // LeavesBehind is stored only here; calling GenerateClue directly leaves it unchanged.
        LeavesBehind = MonsterSpawner.currentMonster.GetLeavesBehind();

        GenerateClue(LeavesBehind);
    }

    public void HideOthers(List<LeaveBehindEnum> spawned)
    {
        // Components are fetched on every call rather than in Start, so either public method works
        // whichever runs first.
        this.HornClueSpawner = GetComponent<HornClueSpawner>();
        this.BoneClueSpawner = GetComponent<BoneClueSpawner>();
        this.DirtClueSpawner = GetComponent<DirtClueSpawner>();

        if (!spawned.Contains(LeaveBehindEnum.HORN))
        {
            this.HornClueSpawner.Hide();
        }

        if (!spawned.Contains(LeaveBehindEnum.BONE))
        {
            this.BoneClueSpawner.Hide();
        }

        if (!spawned.Contains(LeaveBehindEnum.DIRT))
        {
            this.DirtClueSpawner.Hide();
        }
    }

    public void GenerateClue(LeaveBehindEnum leavesBehind)
    {
        // Only one branch can match; a value other than these three generates nothing.
        this.HornClueSpawner = GetComponent<HornClueSpawner>();
        this.BoneClueSpawner = GetComponent<BoneClueSpawner>();
        this.DirtClueSpawner = GetComponent<DirtClueSpawner>();

        if (leavesBehind == LeaveBehindEnum.HORN)
        {
            this.HornClueSpawner.Generate();
        }

        if (leavesBehind == LeaveBehindEnum.BONE)
        {
            this.BoneClueSpawner.Generate();
        }

        if (leavesBehind == LeaveBehindEnum.DIRT)
        {
            this.DirtClueSpawner.Generate();
        }
    }

}
