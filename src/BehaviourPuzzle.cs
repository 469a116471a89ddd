/*
 * Turns the current monster's behaviour into scene clues by driving the spawner components on the
 * same object. GenerateAppropriateClue passes only the monster's own behaviour, while
 * GenerateClues passes a caller's list. Both read MonsterSpawner.currentMonster first, so a
 * monster must be chosen before either runs. Each behaviour in the list switches its spawner on,
 * and absent ones get a fake, a hide or nothing.
 */
using Lean.Pool;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;

public class BehaviourPuzzle : MonoBehaviour
{

    AlchoholClueSpawner AlchoholClueSpawner;
    ScratchesClueSpawner ScratchesClueSpawner;
    ActingStrangeClueSpawner ActingStrangeClueSpawner;
    ScreamClueSpawner ScreamClueSpawner;
    ScreamBookSpawner ScreamBookSpawner;

    /// <summary>
    /// Taken from the chosen monster on every call, even when GenerateClues is given a different
    /// list.
    /// </summary>
    public BehaviourEnum Behaviour;

    public Material ScratchesMaterial;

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

        Behaviour = MonsterSpawner.currentMonster.GetBehaviour();
        List<BehaviourEnum> Behaviours = new List<BehaviourEnum>();
        Behaviours.Add(Behaviour);

        GenerateBehaviourClue(Behaviours);
    }

    public void GenerateClues(List<BehaviourEnum> behaviours)
    {
        Behaviour = MonsterSpawner.currentMonster.GetBehaviour();
        GenerateBehaviourClue(behaviours);
    }

    public void GenerateBehaviourClue(List<BehaviourEnum> behaviours)
    {

        // Spawners are looked up on each call. The alcohol, scratches and acting-strange ones are
        // used without a null check, so they must be present; the two scream spawners are
        // optional.
        AlchoholClueSpawner = GetComponent<AlchoholClueSpawner>();
        ScratchesClueSpawner = GetComponent<ScratchesClueSpawner>();
        ActingStrangeClueSpawner = GetComponent<ActingStrangeClueSpawner>();
        ScreamClueSpawner = GetComponent<ScreamClueSpawner>();
        ScreamBookSpawner = GetComponent<ScreamBookSpawner>();

        // start alchohol
        if (behaviours.Contains(BehaviourEnum.ALCHOHOL))
        {
            AlchoholClueSpawner.Generate();
        } else
        {
            // Without the alcohol behaviour, a fake clue is still made, passing the game
            // difficulty.
            AlchoholClueSpawner.GenerateWithFake(GameController.Difficulty);
        }

        if (behaviours.Contains(BehaviourEnum.SCRATCHS))
        {
            ScratchesClueSpawner.Generate();
        }

        if (behaviours.Contains(BehaviourEnum.ACTING_STRANGE))
        {
            ActingStrangeClueSpawner.Generate();
        }
        else
        {
            ActingStrangeClueSpawner.Hide();
        }


        if (behaviours.Contains(BehaviourEnum.SCREAMS) && ScreamClueSpawner != null)
        {
            ScreamClueSpawner.Generate();
        }

        if (ScreamBookSpawner != null)
        {
            // The book is set up either way and is told whether screams are in the list.
            ScreamBookSpawner.Setup(behaviours.Contains(BehaviourEnum.SCREAMS));
        }
    }
}
