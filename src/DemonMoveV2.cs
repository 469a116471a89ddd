/*
 * Drives a demon's navigation and attacks on the master client, picking one goal per frame by
 * fixed priority: barricade, visible player, leaving a house, last-seen player, house visit, then
 * wandering. Each check returns true when it has set the frame's destination, so later checks do
 * not run. Houses and tagged wander points are visited nearest-first and marked checked until all
 * are used, then the lists reset. HeadingToHouse, HeadingToDoor and InvestigatingHouseLocation are
 * shared by the house, door and chase steps and carry the plan across frames, while
 * SetDestinationOnce avoids re-pathing to nearby targets.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;

public class DemonMoveV2 : MonoBehaviourPunCallbacks
{
    private Animator animator;
    private NavMeshAgent navMeshAgent;
    private DemonLook DemonLook;
    private Demon Demon;
    /// <summary>
    /// Set by DemonSpawner at despawn time or after a tutorial attack; Run then calls MoveToExit
    /// instead of choosing destinations.
    /// </summary>
    public bool isLeaving;

    /// <summary>
    /// Read here but not assigned in this class; null means the demon is outside any house.
    /// </summary>
    public House InHouse;
    private List<House> Houses;
    private List<GameObject> RandomLocations;

    /// <summary>
    /// Assigned by other code when the demon meets a barricade; cleared here once it no longer
    /// blocks HeadingToDoor.
    /// </summary>
    public Barricade HittingBarricade;

    /// <summary>
    /// These guards stay true while an attack coroutine is pending, so at most one barricade attack
    /// and one player attack run at a time.
    /// </summary>
    private bool AttackStarted;
    private bool PlayerAttackStarted;

    private GameObject CurrentPlayerTarget;
    /// <summary>
    /// Survives losing sight of the player, so CheckLastPlayerLocation can keep the chase going.
    /// </summary>
    private PreviousPlayer PreviousPlayerTarget;
    /// <summary>
    /// True while walking from a door to a house's inside point; it stops EscapeHouse and
    /// InvestigateHouse from turning the demon back to the door.
    /// </summary>
    private bool InvestigatingHouseLocation;

    private OpenDoor EscapingToDoor;

    /// <summary>
    /// Last target handed to the agent, compared against new targets in SetDestinationOnce.
    /// </summary>
    private Vector3 CurrentNavMeshDestination;

    /// <summary>
    /// Houses and wander points already chosen by GoToNearestHouseOrLocation; both are cleared
    /// together once every entry of each list has been chosen.
    /// </summary>
    private List<House> CheckedHouses = new List<House>();
    private List<GameObject> CheckedLocations = new List<GameObject>();

    private House HeadingToHouse;
    private GameObject HeadingToLocation;
    private OpenDoor HeadingToDoor;

    /// <summary>
    /// SpeedBoostAmount is added to the agent speed each time more than SpeedBoostInterval seconds
    /// of seeing a player accumulate.
    /// </summary>
    public float SpeedBoostInterval;
    public float SpeedBoostAmount;

    private float TimeSinceSpeedBoost;
    private float OriginalSpeed;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponentInChildren<Animator>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        DemonLook = GetComponent<DemonLook>();
        Demon = GetComponent<Demon>();
        Houses = new List<House>(FindObjectsOfType<House>());
        // Shuffles houses with a random sort key; on equal distances the house earlier in this
        // order wins.
        Houses = Houses.OrderBy(a => RandomNumberGenerator.RandomGenerator.Next()).ToList();
        RandomLocations = new List<GameObject>(GameObject.FindGameObjectsWithTag("DemonWanderPoint"));
        OriginalSpeed = navMeshAgent.speed;
        if (PhotonNetwork.IsMasterClient)
        {
            // Warp places the agent at the current transform position on the master, the only
            // client that moves the demon.
            navMeshAgent.Warp(transform.position);
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Only the master client runs the AI; other clients do nothing here.
        if (!PhotonNetwork.IsMasterClient)
        {
            return;
        }

        Run();

        // Run returns early once the demon is dead, so the agent is stopped here instead, only
        // once.
        if (!Demon.Alive && !navMeshAgent.isStopped)
        {
            navMeshAgent.isStopped = true;
        }

    }

    private void Run()
    {
        

        if (!Demon.Alive)
        {
            return;
        }

        if (!navMeshAgent.enabled)
        {
            navMeshAgent.enabled = true;
        }

        if (!isLeaving)
        {
            CalculateDestination();
        }
        else
        {
            MoveToExit();
        }

        // Moving animation plays above 0.2 units per second of agent velocity.
        if (navMeshAgent.velocity.magnitude > .2f)
        {
            animator.SetFloat("locomotion", 1);
        }
        else
        {
            animator.SetFloat("locomotion", 0);
        }

    }

    private void CalculateDestination()
    {
        if (CheckForHittingBarricade())
        {
            return;
        }

        if (CheckForSeeingPlayer())
        {
            return;
        }

        if(EscapeHouse())
        {
            return;
        }

        if(CheckLastPlayerLocation())
        {
            return;
        }

        if(InvestigateHouse())
        {
            return;
        }

        // Reached only when no higher-priority check claimed the frame.
        GoToNearestHouseOrLocation();
    }

    private bool EscapeHouse()
    {
        // Leaves the current house unless the demon is walking in to investigate it or is heading
        // for a different house. The door is chosen once and kept until InHouse becomes null.
        // Within 1 unit of its exit, GoToDoorExit returns false and lower priorities take over.
        if(InHouse != null && !InvestigatingHouseLocation)
        {
            if (HeadingToHouse == null || HeadingToHouse == InHouse)
            {
                if (EscapingToDoor == null)
                {
                    EscapingToDoor = InHouse.GetBestDoor();
                }

                if (GoToDoorExit(EscapingToDoor))
                {
                    return true;
                }
            }
        }
        else if (InHouse == null)
        {
            EscapingToDoor = null;
        }

        return false;
    }

    private void GoToLocation(GameObject location)
    {

        // Null comes from GoToNearestHouseOrLocation when it finds no unchecked house or location.
        if(location == null)
        {
            Debug.LogWarning("Demon has no locations to go to - Need to set wander points if needed");
            return;
        }

        // Within 2 units the location counts as reached, and clearing HeadingToLocation makes the
        // next call pick a new target.
        if (Vector3.Distance(location.transform.position, transform.position) > 2)
        {
            SetDestinationOnce(location.transform.position);
        }
        else
        {
            HeadingToLocation = null;
        }
    }

    private void GoToNearestHouseOrLocation()
    {

        // During a house visit InvestigateHouse handles movement, so nothing new is chosen.
        if (HeadingToHouse)
        {
            return;
        }

        if (HeadingToLocation)
        {

            GoToLocation(HeadingToLocation);

            return;
        }

        // Once every house and location has been chosen, both lists are forgotten and a new round
        // starts.
        if (Houses.Count == CheckedHouses.Count && RandomLocations.Count == CheckedLocations.Count())
        {
            CheckedHouses.Clear();
            CheckedLocations.Clear();
        }

        House ClosestHouse = null;
        GameObject ClosestLocation = null;

        // Zero means none found yet, so the first unchecked candidate always wins and later ones
        // must be strictly closer. A wander point replaces a house only when strictly closer: a
        // house at 10 and a point at 10 keep the house.
        float ClosestDis = 0;

        foreach (House house in Houses)
        {
            if (!CheckedHouses.Contains(house))
            {

                float Dis = Vector3.Distance(transform.position, house.transform.position);
                if (ClosestDis == 0 || ClosestDis > Dis)
                {
                    ClosestDis = Dis;
                    ClosestHouse = house;
                }

            }
        }

        foreach (GameObject location in RandomLocations)
        {
            if (!CheckedLocations.Contains(location))
            {

                float Dis = Vector3.Distance(transform.position, location.transform.position);
                if (ClosestDis == 0 || ClosestDis > Dis)
                {
                    ClosestDis = Dis;
                    ClosestLocation = location;
                    ClosestHouse = null;
                }

            }
        }

        if (ClosestHouse != null)
        {
            // The house is marked checked even when GoToDoor returns false because it has no door
            // or the demon is already within 1 unit of it.
            CheckedHouses.Add(ClosestHouse);
            if (GoToDoor(ClosestHouse))
            {
                HeadingToHouse = ClosestHouse;
            }

            
        }
        else
        {
            CheckedLocations.Add(ClosestLocation);
            HeadingToLocation = ClosestLocation;
            GoToLocation(ClosestLocation);
        }
    }

    /// <summary>
    /// Enters the targeted house in stages: reach the door entry within 2 units, wait while the
    /// door is opening, then walk to the inside point, where arriving within 1 unit ends the visit.
    /// While still walking to the door it returns false, and GoToNearestHouseOrLocation then
    /// returns early because HeadingToHouse is set, so the door destination stands.
    /// </summary>
    private bool InvestigateHouse()
    {
        if (HeadingToHouse != null)
        {

            if (HeadingToDoor != null)
            {
                if (Vector3.Distance(HeadingToDoor.Entry.transform.position, transform.position) < 2.0f)
                {
                    if (HeadingToDoor.isOpening)
                    {
                        return true;
                    }
                    SetDestinationOnce(HeadingToHouse.DemonMoveInsideLocation.transform.position);
                    HeadingToDoor = null;
                    // Marks the walk to the inside point so EscapeHouse does not pull the demon
                    // back out.
                    InvestigatingHouseLocation = true;
                    return true;
                }
            }
            else if (InHouse && InHouse == HeadingToHouse)
            {
                if (Vector3.Distance(HeadingToHouse.DemonMoveInsideLocation.transform.position, transform.position) < 1)
                {
                    // Clearing both lets wandering pick a new target in this same frame.
                    HeadingToHouse = null;
                    InvestigatingHouseLocation = false;
                    return false;
                }
            }
            else if (!InvestigatingHouseLocation)
            {
                // Reached with no door target while outside the house, for example after a chase
                // cleared HeadingToDoor; routes back to the house's best door.
                if (HeadingToDoor == null)
                {
                    return GoToDoor(HeadingToHouse);
                }
            }
        }

        return false;
    }

    private bool CheckLastPlayerLocation()
    {
        if (PreviousPlayerTarget != null)
        {

            // Reaching the last-seen spot within 2 units, or losing the player's object, gives up
            // the chase and drops any speed boosts.
            if (PreviousPlayerTarget.PlayerObject == null || Vector3.Distance(PreviousPlayerTarget.LastSeenLocation, transform.position) < 2)
            {
                PreviousPlayerTarget = null;
                ResetSpeed();
                return false;
            }

            // Follows the player's current object, not the recorded spot; LastSeenLocation only
            // decides when to stop, unless GoToPlayerOrDoor moves it to a house's inside point.
            GoToPlayerOrDoor(PreviousPlayerTarget.PlayerObject);
            FixTargetLocation();

            return true;

        }
        
        return false;
    }

    private void FixTargetLocation()
    {

        // Handles an agent that has no path while reporting a complete path status by sampling the
        // navmesh within 1 unit of the destination and re-targeting the nearest point found;
        // otherwise it only logs.
        if (!navMeshAgent.hasPath && navMeshAgent.pathStatus == NavMeshPathStatus.PathComplete && !navMeshAgent.hasPath)
        {
            Debug.LogWarning("DEMON CANNOT PATH TO PLAYER AFTER HAVING VISION THEN LOST IT >:(");
            NavMeshHit hit;
            if (NavMesh.SamplePosition(navMeshAgent.destination, out hit, 1f, NavMesh.AllAreas))
            {
                Debug.LogWarning("Pathing to closest area to target location :)");
                SetDestinationOnce(hit.position);
            } else
            {
                Debug.LogWarning("STILL CANNOT PATH AFTER SAMPLING NEARBY NAVMESH >_<");
            }
        }
    }

    private bool CheckForSeeingPlayer()
    {

        // The closest player in line of sight, measured from the object's own position.
        CurrentPlayerTarget = FindClosestTargetOf(DemonLook.PlayersInLOS);

        if (CurrentPlayerTarget != null)
        {

            // Speed only grows while a player stays in sight; CheckLastPlayerLocation and the
            // player attack restore it.
            MaybeIncreaseSpeed();
            
            InvestigatingHouseLocation = false;
            HeadingToDoor = null;

            // Recreated on every frame of sight, so LastSeenLocation follows the player's latest
            // position.
            PreviousPlayerTarget = new PreviousPlayer(CurrentPlayerTarget);

            // Attack range is 2 units to the player's root transform; inside it the demon stops
            // pursuing and attacks.
            if (Vector3.Distance(CurrentPlayerTarget.transform.root.position, transform.position) < 2)
            {

                if (!PlayerAttackStarted)
                {
                    AttackPlayer(GetPlayerStatusHandler(CurrentPlayerTarget));
                }
            }
            else
            {
                GoToPlayerOrDoor(CurrentPlayerTarget);

                FixTargetLocation();

            }
            return true;
        }

        return false;
    }

    private void MaybeIncreaseSpeed()
    {

        // TimeSinceSpeedBoost grows only on frames with a player in sight and is not cleared by
        // ResetSpeed. Example: an interval of 3 and an amount of 0.5 add 0.5 speed after just over
        // 3 seconds of sight, and again after each further 3.
        if (TimeSinceSpeedBoost > SpeedBoostInterval)
        {
            TimeSinceSpeedBoost = 0;
            navMeshAgent.speed = navMeshAgent.speed + SpeedBoostAmount;
        }
        else
        {
            TimeSinceSpeedBoost += Time.deltaTime;
        }

    }

    private void ResetSpeed()
    {
        navMeshAgent.speed = OriginalSpeed;
    }

    /// <summary>
    /// When the player is in a house the demon is not in, routes to that house's best door.
    /// Otherwise, if the player is in a house but not currently seen, heads to the house's inside
    /// point and moves LastSeenLocation there so the chase ends on arrival. In all other cases it
    /// goes straight to the player.
    /// </summary>
    private void GoToPlayerOrDoor(GameObject playerTarget)
    {

        PlayerStatusHandler playerStatus = GetPlayerStatusHandler(playerTarget);

        bool HasUsingDoor = false;

        if (playerStatus.InHouse != null)
        {
            if (InHouse == null || InHouse != playerStatus.InHouse)
            {
                HasUsingDoor = GoToDoor(playerStatus.InHouse);
            }
        }

        if (!HasUsingDoor)
        {

            if (playerStatus.InHouse && CurrentPlayerTarget == null)
            {
                SetDestinationOnce(playerStatus.InHouse.DemonMoveInsideLocation.transform.position);
                InvestigatingHouseLocation = true;
                if(PreviousPlayerTarget != null)
                {
                    PreviousPlayerTarget.LastSeenLocation = playerStatus.InHouse.DemonMoveInsideLocation.transform.position;
                }                
            }
            else
            {
                SetDestinationOnce(playerTarget.transform.position);
            }

            // Any house visit in progress is abandoned once the demon goes directly for the player
            // or the house point.
            HeadingToHouse = null;

        }
    }

    private bool GoToDoor(House house)
    {
        // HeadingToDoor is set even when the method returns false, so a door within 1 unit still
        // counts as the door target for InvestigateHouse and the barricade check.
        OpenDoor NearestDoor = house.GetBestDoor();
        HeadingToDoor = NearestDoor;
        if (NearestDoor != null && Vector3.Distance(NearestDoor.Entry.transform.position, transform.position) > 1)
        {
            HeadingToHouse = house;
            SetDestinationOnce(NearestDoor.Entry.transform.position);
            return true;
        }

        return false;
    }

    private bool GoToDoorExit(OpenDoor door)
    {

        // Within 1 unit of the door exit the escape counts as done; with no door there is no exit
        // to go to.
        if (door != null && Vector3.Distance(door.Exit.transform.position, transform.position) > 1)
        {
            SetDestinationOnce(door.Exit.transform.position);
            return true;
        }

        return false;
    }

    /// <summary>
    /// A barricade keeps the demon busy only while it is attached to the door the demon is heading
    /// for; otherwise it is dropped. While both match and are non-null, a new attack starts each
    /// time the previous one finishes.
    /// </summary>
    private bool CheckForHittingBarricade()
    {
        if (HittingBarricade)
        {

            if(HittingBarricade.attachedTo != HeadingToDoor)
            {
                HittingBarricade = null;
                return false;
            }

            if (HittingBarricade.attachedTo != null)
            {
                AttackBarricade();
                return true;
            }

            HittingBarricade = null;
        }

        return false;
    }

    private void AttackPlayer(PlayerStatusHandler Player)
    {
        if (!PlayerAttackStarted)
        {
            PlayerAttackStarted = true;
            StartCoroutine(DoPlayerAttack(Player));
        }
    }

    private void AttackBarricade()
    {
        if (!AttackStarted)
        {
            AttackStarted = true;
            StartCoroutine(DoBarricadeAttack());
        }
    }

    IEnumerator DoBarricadeAttack()
    {

        // The barricade is checked again after the 2.5 second wind-up because it may have been
        // dropped meanwhile; AttackStarted clears first so the next attack can begin.
        if (HittingBarricade != null)
        {
            Demon.Attack();
            yield return new WaitForSeconds(2.5f);
            AttackStarted = false;
            if (HittingBarricade != null)
            {
                HittingBarricade.Hit();
            }
        }
    }

    /// <summary>
    /// Speed resets as the attack starts and the hit lands 1 second later; in tutorial mode a
    /// single hit sends the demon away through isLeaving.
    /// </summary>
    IEnumerator DoPlayerAttack(PlayerStatusHandler Player)
    {

        Demon.Attack();
        ResetSpeed();
        yield return new WaitForSeconds(1);
        if (Player != null)
        {
            Player.HitByDemon();
        }
        PlayerAttackStarted = false;
        TutorialController tutorialController = FindObjectOfType<TutorialController>();
        if (tutorialController != null && tutorialController.TutorialEnabled)
        {
            isLeaving = true;
        }
    }

    /// <summary>
    /// Called on each master-client frame while isLeaving is set and the demon is alive.
    /// </summary>
    private void MoveToExit()
    {
        Demon.DieFromDaytime();
    }

    /// <summary>
    /// Skips SetDestination when the new target is within 2 units of the last one and a path
    /// exists, so a player who moved 1.5 units keeps the old path; the agent is unstopped either
    /// way.
    /// </summary>
    private void SetDestinationOnce(Vector3 target)
    {
        navMeshAgent.isStopped = false;
        if (Vector3.Distance(target, CurrentNavMeshDestination) > 2 || !navMeshAgent.hasPath)
        {
            CurrentNavMeshDestination = target;
            navMeshAgent.SetDestination(target);
        }
    }

    /// <summary>
    /// Returns null for an empty list; otherwise the first nearest entry, since later ones must be
    /// strictly closer.
    /// </summary>
    private GameObject FindClosestTargetOf(List<GameObject> objects)
    {

        if (objects.Count > 0)
        {

            GameObject Closest = null;
            float ClosestDis = 0;

            foreach (GameObject target in objects)
            {
                float Dis = Vector3.Distance(target.transform.position, transform.position);
                if (Closest == null || Dis < ClosestDis)
                {
                    Closest = target;
                    ClosestDis = Dis;
                }
            }

            return Closest;

        }

        return null;
    }

    /// <summary>
    /// The handler is looked up on the root transform, so any child object of the player works as
    /// the target.
    /// </summary>
    private PlayerStatusHandler GetPlayerStatusHandler(GameObject PlayerLosTarget)
    {
        return PlayerLosTarget.transform.root.GetComponent<PlayerStatusHandler>();
    }
}
