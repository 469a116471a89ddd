/*
 * Controls a networked demon. Only the master client runs its NavMeshAgent, and the agent is
 * re-enabled on a client that becomes master. The room's bonusObjective property decides whether
 * the demon's death counts for the kill objective. Death comes either from a trigger tagged
 * demonStaffShot or from daylight. Both paths run on all clients and set Alive false, free every
 * door the demon blocked, play the death animation and disable its collider; the daylight path
 * also has the master destroy the object after five seconds.
 */
using System.Collections;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.AI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Demon : MonoBehaviourPunCallbacks, IPunInstantiateMagicCallback
{
    public Vector3 ExitLocation;

    private NavMeshAgent navMeshAgent;
    private Animator animator;
    private bool IsDemonKillObjective;

    // Start is called before the first frame update
    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponentInChildren<Animator>();
        
        if(!PhotonNetwork.IsMasterClient)
        {
            navMeshAgent.enabled = false;
        }

         //get bonus objective
        object BonusObjective = PhotonNetwork.CurrentRoom.CustomProperties["bonusObjective"]; 

        // The null check covers rooms without the property, and the stored value is then unboxed
        // to the enum.
        if (BonusObjective != null && (BonusObjectiveEnum) BonusObjective == BonusObjectiveEnum.KILL_DEMON)
        {
            IsDemonKillObjective = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void OnMasterClientSwitched(Player newMasterClient)
    {
        if (PhotonNetwork.IsMasterClient)
        {
            navMeshAgent.enabled = true;
        }
    }

    public override void OnPlayerLeftRoom(Player other)
    {
        
    }

    public void TurnOffLight(GameObject light)
    {
        animator.SetBool("attack1", true);
        light.GetComponent<LightControls>().TurnOff();
    }

    public void TurnOffCandle(TorchLitCandles candle)
    {
        animator.SetBool("attack1", true);
        // The candle is switched off on every client through its own RPC, while the attack
        // animation plays only on this client.
        candle.photonView.RPC("candleOff", RpcTarget.All);
    }

    public void Attack()
    {
        animator.SetBool("attack1", true);
    }

    public void ToggleSwipe(int value)
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        // Alive is false once a death has run here, so later hits send nothing.
        if (!Alive)
        {
            return;
        }

        if (other.tag == "demonStaffShot")
        {
            
            photonView.RPC("Die", RpcTarget.All);
        }
    }

    [PunRPC]
    public void Die()
    {
        Alive = false;

        ResetDoorBlocking();

        animator.SetBool("death", true);
        // Disabling the capsule stops further trigger hits after death.
        GetComponent<CapsuleCollider>().enabled = false;

        // Only the master writes the room property, so the change is made once rather than by
        // every client.
        if (IsDemonKillObjective && PhotonNetwork.IsMasterClient)
        {
            Hashtable roomHash = new Hashtable();
            roomHash.Add("bonusItems", 1);
            PhotonNetwork.CurrentRoom.SetCustomProperties(roomHash);
        }
    }

    public void DieFromDaytime()
    {
        photonView.RPC("DieFromDaytimeRPC", RpcTarget.All);
    }

    [PunRPC]
    public void DieFromDaytimeRPC()
    {
        StartCoroutine(DoDieFromDaytime());
    }

    private IEnumerator DoDieFromDaytime()
    {
        Alive = false;
        
        animator.SetBool("death", true);
        ResetDoorBlocking();

        GetComponent<CapsuleCollider>().enabled = false;
        yield return new WaitForSeconds(5f);

        if(PhotonNetwork.IsMasterClient)
        {
            // Only the master issues PhotonNetwork.Destroy, and it removes this room object for
            // everyone.
            PhotonNetwork.Destroy(photonView);
        }
    }

    private void ResetDoorBlocking()
    {
        var doors = FindObjectsOfType<OpenDoor>();
        foreach (var door in doors)
        {
            door.isBlockedByDemon = false;
        }
    }

    public bool Alive = true;

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Data indexes 0, 1 and 2 hold the x, y and z of the exit as floats.
        var x = (float)info.photonView.InstantiationData[0];
        var y = (float)info.photonView.InstantiationData[1];
        var z = (float)info.photonView.InstantiationData[2];
        ExitLocation = new Vector3(x, y, z);
    }
}
