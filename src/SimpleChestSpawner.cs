/*
 * Sets up a chest puzzle by difficulty. The key set and clue that match the current difficulty are
 * used, and the other sets and clues are hidden. One random key from the matching set gets id 1 on
 * every client, and the chest gets the same id. The chest's contents are then set to show
 * clueName.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class SimpleChestSpawner : MonoBehaviourPun
{
    public ChestInteraction Chest;
    public List<HideableItem> EasyKeys;
    public List<HideableItem> NormalKeys;
    public List<HideableItem> HardKeys;
    public HideableItem EasyClue;
    public HideableItem NormalClue;
    public HideableItem HardClue;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SpawnChestPuzzle(string clueName)
    {
        if (GameController.Difficulty == Difficulty.EASY)
        {
            SetupKey(EasyKeys, NormalKeys, HardKeys);
            HideClues(NormalClue, HardClue);
            // The clue text is sent as a key string to all clients and buffered for clients that
            // join later.
            EasyClue.photonView.RPC("SetupTextRPC", RpcTarget.AllBuffered, "totem_pole");
        }
        else if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            SetupKey(NormalKeys, EasyKeys, HardKeys);
            HideClues(EasyClue, HardClue);
            NormalClue.photonView.RPC("SetupTextRPC", RpcTarget.AllBuffered, "under_pillow");
        }
        else
        {
            SetupKey(HardKeys, EasyKeys, NormalKeys);
            HideClues(EasyClue, NormalClue);
            HardClue.photonView.RPC("SetupTextRPC", RpcTarget.AllBuffered, "under_wood");
        }

        Chest.photonView.RPC("SetIdRPC", RpcTarget.AllBuffered, 1);

        Chest.Contains.GetComponent<ButtonClue>().SetupClue(clueName);
    }

    public void HideClues(HideableItem clue1, HideableItem clue2)
    {
        clue1.Hide();
        clue2.Hide();
    }

    public void SetupKey(List<HideableItem> keys, List<HideableItem> toHide1, List<HideableItem> toHide2)
    {
        var correctKeyIndex = RandomNumberGenerator.randomInt(0, keys.Count);
        var correctKey = keys[correctKeyIndex];
        // Removing the chosen key from the list keeps it out of the hide pass below. The list
        // field itself shrinks, so it no longer holds that key afterwards.
        keys.RemoveAt(correctKeyIndex);
        keys.ForEach(key => { key.Hide(); });
        toHide1.ForEach(key => { key.Hide(); });
        toHide2.ForEach(key => { key.Hide(); });
        correctKey.photonView.RPC("SetIdRPC", RpcTarget.AllBuffered, 1);
    }
}
