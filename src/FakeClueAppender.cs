/*
 * Gathers fake clue keys with their parameter dictionaries and publishes them once as room
 * properties. Puzzles call AppendFakeClue during setup. On the master client, the first Update
 * after the game starts writes both lists, whose entries pair up by index; anything appended after
 * that is never sent.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections.Generic;
using UnityEngine;

public class FakeClueAppender : MonoBehaviour
{
    private List<string> PropsToAdd = new List<string>();
    private List<Dictionary<string, string>> DicsToAdd = new List<Dictionary<string, string>>();

    private bool FakeCluesAdded = false;

    private GameController GameController;

    // Start is called before the first frame update
    void Start()
    {
        GameController = FindObjectOfType<GameController>();
    }

    // Update is called once per frame
    void Update()
    {
        // FakeCluesAdded limits publishing to a single write per instance.
        if (GameController.Started && !FakeCluesAdded && PhotonNetwork.IsMasterClient)
        {
            ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
            hashtable.Add("fakeClues", PropsToAdd.ToArray());
            hashtable.Add("fakeClueDics", DicsToAdd.ToArray());

            PhotonNetwork.CurrentRoom.SetCustomProperties(hashtable);
            FakeCluesAdded = true;
        }
    }

    public void AppendFakeClue(string value, Dictionary<string,string> dic)
    {
        PropsToAdd.Add(value);
        DicsToAdd.Add(dic);
    }
}
