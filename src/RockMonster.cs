/*
 * Drives a golem that lies as rubble until a wrong code input or a self-destruct activation wakes
 * it. After a wrong code it chases the player with the given PhotonView. During the chase Update
 * keeps two coroutines going, one firing a laser every three seconds and one re-pathing the
 * NavMeshAgent every second. After TimeToAttack seconds the golem collapses back to rubble.
 * Self-destruct counts up to a time set by difficulty and posts a localized warning each minute,
 * then shakes the camera, freezes the local player and kills them five seconds later.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class RockMonster : MonoBehaviourPun
{
    public Animator Animator;
    public AudioSource AudioSource;
    public AudioClip IdleToRubble;
    public AudioClip RubbleToIdle;
    public GameObject LaserEffect;
    public GameObject LaserStartPoint;
    public UnityEngine.AI.NavMeshAgent NavMeshAgent;

    /// <summary>
    /// Seconds the chase lasts before the golem returns to rubble.
    /// </summary>
    public float TimeToAttack;
    /// <summary>
    /// Self-destruct lengths in seconds, picked by difficulty in ActivateSelfDestruct.
    /// </summary>
    public float EasySelfDestructTime;
    public float NormalSelfDestructTime;
    public float HardSelfDestructTime;
    
    EventTextHandler EventTextHandler;
    GameObject Target;
    bool Attacking;
    float CurrentAttackTime;
    Coroutine AttackCoroutine;
    Coroutine MoveCoroutine;
    /// <summary>
    /// The coroutines set these flags themselves, so Update starts a new coroutine only after the
    /// previous one has finished or been stopped.
    /// </summary>
    bool AttackCoroutineRunning;
    bool MoveCoroutineRunning;
    float TargetSelfDestructCount;
    float CurrentSelfDestructCount;
    /// <summary>
    /// Elapsed self-destruct seconds at which the next warning is due; it goes up by 60 after each
    /// warning.
    /// </summary>
    float NextWarning = 60;
    bool IsSelfDesctuctActive;
    RFX4_CameraShake CameraShake;
    LocalizedString DeployGolem;
    LocalizedString GolemActivated;
    LocalizedString GolemDeactivated;
    LocalizedString GolemCountdown;
    LocalizedString GolemSeconds;

    void Start()
    {
        // Places the agent on the NavMesh at the golem's starting position.
        NavMeshAgent.Warp(transform.position);

        EventTextHandler = FindObjectOfType<EventTextHandler>(true);
        CameraShake = GetComponent<RFX4_CameraShake>();

        DeployGolem = new LocalizedString("Game", "deploy_golem");
        GolemActivated = new LocalizedString("Game", "golem_activated");
        GolemDeactivated = new LocalizedString("Game", "golem_deactivated");
        GolemCountdown = new LocalizedString("Game", "golem_countdown");
        GolemSeconds = new LocalizedString("Game", "golem_seconds");
    }

    void Update()
    {
        float agentVelocity = NavMeshAgent.velocity.magnitude;

        if (Attacking)
        {
            if (agentVelocity > 0.2f)//The smaller this is the longer you have to run for
            {
                Animator.SetFloat("locomotion", 1);
            }
            else
            {
                Animator.SetFloat("locomotion", 0);
            }

            if (!AttackCoroutineRunning)
            {
                AttackCoroutine = StartCoroutine(WaitForAttack());
            }
            if (!MoveCoroutineRunning)
            {
                MoveCoroutine = StartCoroutine(WaitForSettingDestination());
            }
            CurrentAttackTime += Time.deltaTime;

            // When the chase time runs out, both coroutines are stopped, which cancels any laser
            // or move still waiting, the agent is halted and the rubble animation starts.
            if (CurrentAttackTime > TimeToAttack)
            {
                CurrentAttackTime = 0;
                Attacking = false;

                if (AttackCoroutineRunning)
                {
                    StopCoroutine(AttackCoroutine);
                    AttackCoroutineRunning = false;
                }
                if (MoveCoroutineRunning)
                {
                    StopCoroutine(MoveCoroutine);
                    MoveCoroutineRunning = false;
                }

                NavMeshAgent.isStopped = true;
                Animator.SetFloat("locomotion", 0);
                Animator.SetBool("idleToRubble", true);
            }
        }
        else if (IsSelfDesctuctActive)
        {
            CurrentSelfDestructCount += Time.deltaTime;
            
            // Reaching the target ends the countdown before any further warning.
            if(CurrentSelfDestructCount >= TargetSelfDestructCount)
            {
                IsSelfDesctuctActive = false;
                SelfDestruct();
            }
            else if(CurrentSelfDestructCount > NextWarning)
            {
                // timeLeft is measured from the warning mark, not the exact elapsed time. With a
                // target of 300 the first warning, just after 60 s, gets 240 and shows 4 minutes,
                // and the next two show 3 and 2. After 240 timeLeft is 60, which is not above 60,
                // so the seconds message is used, and at 300 the golem self-destructs.
                float timeLeft = TargetSelfDestructCount - NextWarning;
                var dict = new Dictionary<string, float> {
                    {"number", (timeLeft / 60)} 
                };
                string warning = (timeLeft > 60) ? GolemCountdown.GetLocalizedString(dict) : GolemSeconds.GetLocalizedString();
                EventTextHandler.SetText(warning);
                NextWarning += 60;
            }
        }
    }

    void SelfDestruct()
    {
        // Runs on each client whose golem reaches the target and kills that client's own local
        // player after the five-second shake.
        CameraShake.Duration = 5;
        CameraShake.enabled = true;
        PhotonPlayerManager.LocalPlayerInstance.GetComponent<Move>().isBlocked = true;
        StartCoroutine(WaitForShakingAndKill());
    }

    public IEnumerator WaitForShakingAndKill()
    {
        yield return new WaitForSeconds(5f);
        PhotonPlayerManager.LocalPlayerInstance.GetComponent<PlayerStatusHandler>().Kill();
    }

    /// <summary>
    /// playerViewId is a PhotonView ID. The chase starts 5 seconds after the guardian rises.
    /// </summary>
    public void WrongCodeInput(int playerViewId)
    {
        Animator.SetBool("rubbleToIdle", true);
        EventTextHandler.SetText(DeployGolem.GetLocalizedString());
        // The chase target is found from the PhotonView ID.
        Target = PhotonNetwork.GetPhotonView(playerViewId).gameObject;
        StartCoroutine(WaitToKill());
    }

    public void ActivateSelfDestruct()
    {
        Animator.SetBool("rubbleToIdle", true);
        IsSelfDesctuctActive = true;
        // Easy and medium have their own times, and any other difficulty uses the hard time.
        if (GameController.Difficulty == Difficulty.EASY)
        {
            TargetSelfDestructCount = EasySelfDestructTime;
        }
        else if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            TargetSelfDestructCount = NormalSelfDestructTime;
        }
        else
        {
            TargetSelfDestructCount = HardSelfDestructTime;
        }

        // The localized message receives the length in minutes, so 600 s gives 10.
        var dict = new Dictionary<string, float> {
            {"number", (TargetSelfDestructCount / 60)} 
        };
        EventTextHandler.SetText(GolemActivated.GetLocalizedString(dict));
    }

    public void DeactivateSelfDestruct()
    {
        Animator.SetBool("idleToRubble", true);
        IsSelfDesctuctActive = false;
        EventTextHandler.SetText(GolemDeactivated.GetLocalizedString());
    }

    public void PlayAudio(string name)
    {
        Debug.Log("play: " + name);

        switch (name)
        {
            case "Idle To Rubble":
                AudioSource.PlayOneShot(IdleToRubble);
                break;
            case "Rubble To Idle":
                AudioSource.PlayOneShot(RubbleToIdle);
                break;
        }
    }

    public void Laser()
    {
    }

    public void LaserStop()
    {
    }

    public void LeftFoot()
    {
    }

    public void RightFoot()
    {
    }

    public void Attack()
    {
        // Aims the laser origin at the LOSTarget bone under the target's skeleton, so that path
        // must exist on the target.
        LaserStartPoint.transform.LookAt(Target.transform.Find("BoneRoot").Find("Base HumanPelvis").Find("LOSTarget"));
        // The effect is created locally with Instantiate, not through Photon.
        Instantiate(LaserEffect, LaserStartPoint.transform.position, LaserStartPoint.transform.rotation);
    }

    /// <summary>
    /// Waits three seconds and fires once, and Update restarts it while the chase lasts.
    /// </summary>
    IEnumerator WaitForAttack()
    {
        AttackCoroutineRunning = true;
        yield return new WaitForSeconds(3f);
        Attack();
        AttackCoroutineRunning = false;
    }

    IEnumerator WaitToKill()
    {
        yield return new WaitForSeconds(5f);
        Attacking = true;
    }

    /// <summary>
    /// Resumes the agent if the end of a chase halted it, then heads for where the target is at
    /// that moment.
    /// </summary>
    IEnumerator WaitForSettingDestination()
    {
        MoveCoroutineRunning = true;
        yield return new WaitForSeconds(1f);
        if(NavMeshAgent.isStopped)
        {
            NavMeshAgent.isStopped = false;
        }
        NavMeshAgent.SetDestination(Target.transform.position);
        MoveCoroutineRunning = false;
    }
}
