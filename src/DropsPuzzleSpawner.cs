/*
 * Places the drops room and builds a six-entry unlock code for the cipher from the keys held by
 * the ChestPuzzleSpawner on the same object. Each chosen key is mapped, by its position in that
 * key list, to a picture in Pictures. Those pictures are handed to the new DropsRoom as its clues,
 * and the code itself is sent to every client for the cipher.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using static Lockpicking.Cipher;


public class DropsPuzzleSpawner : MonoBehaviourPun
{
    public string DropsRoomPrefab;
    public Lockpicking.Cipher Cipher;
    private List<PictureEnum> Pictures;
    private List<PictureEnum> CorrectPictures;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SpawnDropsPuzzle(MazeRoom room)
    {
        DropsRoom dropsRoom = PhotonNetwork.InstantiateRoomObject(DropsRoomPrefab, room.RoomPrefabSpawnLocation.transform.position, Quaternion.identity).GetComponent<DropsRoom>();
        // Must run before Setup, because it is what fills CorrectPictures.
        SetupCipherClues();
        dropsRoom.Setup(CorrectPictures);
    }


    public void SetupCipherClues()
    {
        List<int> keys = GetComponent<ChestPuzzleSpawner>().keys;
        List<int> potentialChars = new List<int>(keys);
        float[] unlockCode = new float[6];

        for (int i = 0; i < 6; i++)
        {
            int index = Random.Range(0, potentialChars.Count);
            int correctChar = potentialChars[index];
            unlockCode[i] = correctChar;
            // keys and Pictures are read as parallel lists. If the chosen key sits at index 2 of
            // keys, the clue is PictureEnum.LIBRARY. keys needs at least six entries, and every
            // chosen position must fall inside the nine entries of Pictures.
            GenerateClue(Pictures[keys.IndexOf(correctChar)]);
            potentialChars.Remove(correctChar);
        }

        photonView.RPC("SetCipherUnlockRPC", RpcTarget.AllBuffered, unlockCode);
    }

    [PunRPC]
    public void SetCipherUnlockRPC(float[] unlockKeys)
    {
        Cipher.unlockAngle = unlockKeys;
    }

    private void GenerateClue(PictureEnum correctPicture)
    {
        Debug.Log(correctPicture);
        CorrectPictures.Add(correctPicture);
    }

    public DropsPuzzleSpawner()
    {
        Pictures = new List<PictureEnum> {
            PictureEnum.ALCOHOL,
            PictureEnum.BETRAYAL,
            PictureEnum.LIBRARY,
            PictureEnum.PLACE,
            PictureEnum.PRESENT,
            PictureEnum.PRISON,
            PictureEnum.SCREAM,
            PictureEnum.SCRATCH,
            PictureEnum.THERE

        };

        CorrectPictures = new List<PictureEnum>();
    }
}
