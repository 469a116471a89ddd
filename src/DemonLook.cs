/*
 * Tracks which players the demon can see. The targets are the objects tagged EnemyLOSTarget, found
 * in Start and found again once each time the game starts. After that, only the master client, and
 * only while the demon is alive, rebuilds PlayersInLOS every frame. It turns Eyes toward each
 * eligible target and casts a ray to see whether a Player-tagged collider is the first thing hit.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class DemonLook : MonoBehaviourPunCallbacks
{
    public List<GameObject> PlayersInLOS = new List<GameObject>();
    public List<GameObject> TorchesInLOS = new List<GameObject>();
    public int PlayerSightRange = 200;
    public int TorchSightRange = 400;
    public GameObject[] Players;

    public GameObject Eyes;

    private GameController GameController;

    public Demon Demon;
    // Start is called before the first frame update
    
    void Start()
    {
        GameController = FindObjectOfType<GameController>();
        
        Demon = GetComponent<Demon>();       

        Players = GameObject.FindGameObjectsWithTag("EnemyLOSTarget");
    }
    private bool PlayersFound;

    // Update is called once per frame
    void Update()
    {
        if(!Demon.Alive)
        {
            return;
        }
        if(GameController == null)
        {
            Debug.LogWarning("GameController missing - Should only happen on exiting game");
            return;
        }
        
        // PlayersFound resets while the game is not started, so the next start re-reads the tagged
        // targets once and picks up players who joined meanwhile.
        if (!GameController.Started)
        {
            PlayersFound = false;
        } else if(!PlayersFound)
        {
            Players = GameObject.FindGameObjectsWithTag("EnemyLOSTarget");
            PlayersFound = true;
        }
        
        // Non-master clients keep the cached targets current but leave PlayersInLOS unchanged.
        if(!PhotonNetwork.IsMasterClient)
        {
            return;
        }
        
        CheckSight();
       
    }

    private void CheckSight()
    {
        CheckForPlayer();
    }

    private void CheckForPlayer()
    {
        var players = new List<GameObject>();

        foreach (var player in Players)
        {
            // A player who left or whose object was destroyed stays in the cached array.
            if (player == null)
            {
                continue;
            }
            var root = player.transform.root;
            // Dead players and players in a lit anti-demon field are skipped and never added to
            // PlayersInLOS.
            if (!root.GetComponent<PlayerStatusHandler>().Alive || root.GetComponent<PlayerStatusHandler>().InAntiDemonField)
            {
                continue;
            }
            if (IsInCone(player.transform))
            {
                // LookAt aims Eyes at the target so the ray cast along Eyes.forward points at it,
                // and Eyes stays turned toward the last target checked.
                Eyes.transform.LookAt(player.transform);               

                Debug.DrawRay(Eyes.transform.position, Eyes.transform.TransformDirection(Vector3.forward) * PlayerSightRange, Color.red);

                // The mask is inverted in the raycast, so these layers are ignored and the ray can
                // stop on any other layer.
                var layerMask = LayerMask.GetMask("housePartial", "demon", "animalBoundary", "UI", "Default");

                RaycastHit hit;
                if (Physics.Raycast(Eyes.transform.position, Eyes.transform.forward, out hit, PlayerSightRange, ~layerMask, QueryTriggerInteraction.Ignore))
                {
                    Debug.DrawRay(Eyes.transform.position, Eyes.transform.TransformDirection(Vector3.forward) * hit.distance, Color.yellow);
                    if (hit.collider.gameObject.CompareTag("Player"))
                    {
                        // The collider actually hit is stored, not the tagged target, and only if
                        // it is the first non-trigger hit within PlayerSightRange.
                        players.Add(hit.collider.gameObject);
                        Debug.Log("I can see you you! ^_^");
                    }
                }
            }  
        }

        // Building a fresh list each frame means targets no longer seen drop out at once.
        PlayersInLOS = players;
    }

   

    private bool IsInCone(Transform target)
    {
        Vector3 targetDir = target.position - Eyes.transform.position;

        float angle = Vector3.Angle(targetDir, Eyes.transform.forward);

        // Vector3.Angle yields 0 to 180 degrees, so only a target exactly opposite Eyes.forward
        // fails, while 179.9 degrees passes.
        return angle < 180f;
    }
}
