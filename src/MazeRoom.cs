/*
 * Controls one room of a networked maze: its puzzle prefab, its doors, and the reset after a wrong
 * answer. InstantiateRoom creates a RoomPrefab as a room object and passes this room's view ID so
 * the prefab can link back. It then tells the other clients which prefab belongs here and locks
 * the doors everywhere. Riddle and weight setup reach RoomPrefab through buffered RPCs.
 * OpenedDoors remembers which doors were usable when the room was sealed, so a failure reopens
 * only those, while success unlocks every door.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using UnityEngine;

public class MazeRoom : MonoBehaviourPun
{
    public bool PotentialStartingRoom;
    public bool PotentialExitRoom;
    public GameObject RoomPrefabSpawnLocation;
    public GameObject DropPoint;
    public List<OpenDoor> AdjoiningDoors;
    public GameObject Floor;
    public GameObject ExitWallToRemove;

    /// <summary>
    /// Doors that were open, opening or unlocked when LockDoorsAndRememberRPC ran; each door is
    /// added at most once.
    /// </summary>
    private List<OpenDoor> OpenedDoors = new List<OpenDoor>();
    private RoomPrefab RoomPrefab;

    /// <summary>
    /// Filled in Start from every OpenDoor among this object's children, so door methods called
    /// before Start find no list.
    /// </summary>
    List<OpenDoor> Doors;

    ItemHolder ItemHolder;
    
    // Start is called before the first frame update
    void Start()
    {
        ItemHolder = FindObjectOfType<ItemHolder>();
        
        Doors = GetComponentsInChildren<OpenDoor>().ToList();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InstantiateRoom(string roomPrefabName)
    {
        // The view ID travels as instantiation data; RoomPrefab.OnPhotonInstantiate reads index 0
        // to set its MazeRoom.
        RoomPrefab = PhotonNetwork.InstantiateRoomObject(roomPrefabName, RoomPrefabSpawnLocation.transform.position,
            Quaternion.identity, 0, new object[] { photonView.ViewID, }).GetComponent<RoomPrefab>();

        // OthersBuffered, because the caller already has RoomPrefab from the return value;
        // buffering lets later joiners resolve it too.
        photonView.RPC("SetRoomPrefabRPC", RpcTarget.OthersBuffered, RoomPrefab.photonView.ViewID);
        // Doors that are already locked are skipped by LockDoorsRPC.
        photonView.RPC("LockDoorsRPC", RpcTarget.AllBuffered);
    }

    public void SetAsExitRoom()
    {
        photonView.RPC("SetAsExitRoomRPC", RpcTarget.AllBuffered);
    }

    [PunRPC]
    public void SetRoomPrefabRPC(int viewId)
    {
        RoomPrefab = PhotonNetwork.GetPhotonView(viewId).GetComponent<RoomPrefab>();
    }

    [PunRPC]
    public void SetAsExitRoomRPC()
    {
        // The TorchHolder is looked up by name among the exit wall's siblings and is hidden along
        // with the wall.
        ExitWallToRemove.transform.parent.Find("TorchHolder").gameObject.SetActive(false);
        ExitWallToRemove.SetActive(false);
    }

    [PunRPC]
    public void LockDoorsRPC()
    {
        Doors.ForEach(door =>
        {
            if (!door.isLocked)
            {
                door.LockDoorRPC(0);
            }
        });
    }

    /// <summary>
    /// The clue goes to all clients by RPC, but answer placement happens only on the caller,
    /// through Answer.Setup.
    /// </summary>
    public void CreateRiddleRoom(string clue, string answer, List<string> wrongAnswers)
    {
        photonView.RPC("CreateRiddleRoomRPC", RpcTarget.AllBuffered, clue);

        // Works on a copy so that removing the real answer does not shrink RoomPrefab.Answers.
        List<Answer> remainingAnswers = new List<Answer>(RoomPrefab.Answers);

        // Picks a random slot for the real answer. For example, with four Answers one is real and
        // the other three take wrongAnswers[0] to [2], so wrongAnswers needs at least
        // Answers.Count - 1 entries.
        Answer realAnswer = remainingAnswers[RandomNumberGenerator.randomInt(0, remainingAnswers.Count)];
        remainingAnswers.Remove(realAnswer);

        realAnswer.Setup(answer, true);

        for (var i = 0; i < remainingAnswers.Count; i++)
        {
            remainingAnswers[i].Setup(wrongAnswers[i], false);
        }
    }

    public void CreateWeightRoom(string clue, int answer)
    {
        photonView.RPC("CreateWeightRoomRPC", RpcTarget.AllBuffered, clue, answer);
    }

    [PunRPC]
    public void CreateRiddleRoomRPC(string clue)
    {
        RoomPrefab.SetupRiddle(clue);
    }

    [PunRPC]
    public void CreateWeightRoomRPC(string clue, int answer)
    {
        RoomPrefab.SetupWeights(clue, answer);
    }

    public void LockDoorsAndRemember()
    {
        photonView.RPC("LockDoorsAndRememberRPC", RpcTarget.AllBuffered);
    }

    [PunRPC]
    public void LockDoorsAndRememberRPC()
    {
        Doors.ForEach(door =>
        {
            // A door is remembered if it was open, opening or unlocked, and it is closed if it was
            // open or opening. Every door is then locked.
            if (door.isOpen || door.isOpening || !door.isLocked)
            {
                if (!OpenedDoors.Contains(door))
                {
                    OpenedDoors.Add(door);
                }

                if (door.isOpen || door.isOpening)
                {
                    door.CloseDoor();
                }
            }
                
            door.LockDoorRPC(0);
        });
    }

    public void UnlockDoor(OpenDoor door)
    {
        if (door.isLocked)
        {
            door.UnlockDoor();
        }
    }

    /// <summary>
    /// Success path: every door of this room and the adjoining doors are unlocked, whatever state
    /// they were in.
    /// </summary>
    public void UnlockDoors()
    {
        Doors.ForEach(door =>
        {
            door.UnlockDoor();
        });
        
        // Unlock the adjoining door to this room so you have access to it.
        AdjoiningDoors.ForEach(door =>
        {
            door.UnlockDoor();
        });
    }

    public void UnlockOpenedDoors()
    {
        OpenedDoors.ForEach(door =>
        {
            if (door.isLocked)
            {
                door.UnlockDoor();
            }
        });
    }

    /// <summary>
    /// Held weights are dropped first so they can be hidden. Weights sitting on the button
    /// (AttachedTo set) are left as they are. The floor and room items vanish until ReenableFloor
    /// runs three seconds later.
    /// </summary>
    public void OnWrongAnswer()
    {
        Floor.SetActive(false);
        RoomPrefab.RoomItems.SetActive(false);

        RoomPrefab.Weights.ForEach(weight =>
        {
            if (weight.GetComponent<BaseAction>().isInHand)
            {
                DropItem(weight.GetComponent<Item>());
            }

            if (weight.GetComponent<Weight>().AttachedTo == null)
            {
                weight.Hide();
            }
        });

        if (RoomPrefab.noteClue.GetComponent<BaseAction>().isInHand)
        {
            if (RoomPrefab.noteClue.GetComponent<BaseAction>().isInHand)
            {
                DropItem(RoomPrefab.noteClue.GetComponent<Item>());
            }
        }
        // The note is hidden held or loose; ReenableFloor puts it back.
        RoomPrefab.noteClue.GetComponent<HideableItem>().Hide();

        // Reopens only the doors remembered when the room was sealed.
        UnlockOpenedDoors();
        
        StartCoroutine(ReenableFloor());
    }

    /// <summary>
    /// Takes the item out of the local ItemHolder inventory when it is there, then drops it for
    /// everyone through DropItemRPC.
    /// </summary>
    public void DropItem(Item item)
    {
        if (ItemHolder.Inventory.Contains(item))
        {
            ItemHolder.RemoveFromInv(item);
        }

        item.DropItemRPC();
    }

    private IEnumerator ReenableFloor()
    {
        yield return new WaitForSeconds(3);
        Floor.SetActive(true);
        RoomPrefab.RoomItems.SetActive(true);

        // Only weight puzzles reset their weights. Index i pairs each weight with the position and
        // rotation RoomPrefab.Start recorded in the same order.
        if (RoomPrefab.isWeightPuzzle)
        {
            for (var i = 0; i < RoomPrefab.Weights.Count; i++)
            {
                HideableItem weight = RoomPrefab.Weights[i];

                // Only the owning client moves and shows each item, so the reset position is
                // written once.
                if (weight.photonView.IsMine)
                {
                    if (weight.GetComponent<Weight>().AttachedTo == null)
                    {
                        weight.transform.position = RoomPrefab.WeightStartingLocations[i];
                        weight.transform.rotation = RoomPrefab.WeightStartingRotations[i];
                        weight.Show();
                    }
                }
            }
            
            
        }
        
        // The note is reset on every puzzle type, back to the pose RoomPrefab.Start recorded.
        HideableItem note = RoomPrefab.noteClue.GetComponent<HideableItem>();

        if (note.photonView.IsMine)
        {
            var itemTransform = note.transform;

            itemTransform.position = RoomPrefab.NoteStartingLocation;
            itemTransform.rotation = RoomPrefab.NoteStartingRotation;
            note.Show();
        }
        
    }
}
