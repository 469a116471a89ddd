/*
 * Holds one answer choice for a room puzzle. Setup sends the word and whether it is correct to
 * every client, and a button press then reports a right or wrong answer to the linked RoomPrefab.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Localization;
using Photon.Pun;

public class Answer : MonoBehaviourPun
{
    public RoomPrefab RoomPrefab;
    public GameObject Word;
    private bool Correct;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Setup(string text, bool correct)
    {
        // AllBuffered keeps the call for clients that join later, so they also show the word and
        // hold its correctness.
        photonView.RPC("SetupRPC", RpcTarget.AllBuffered, text, correct);
    }

    [PunRPC]
    public void SetupRPC(string word, bool correct)
    {
        Word.GetComponentInChildren<TextMeshPro>().text = new LocalizedString("Game", word).GetLocalizedString();
        Correct = correct;
    }

    public void ButtonPressed()
    {
        if (Correct)
        {
            RoomPrefab.OnCorrectAnswer();
        }
        else
        {
            RoomPrefab.OnWrongAnswer();
        }
    }
}
