/*
 * A shelf book that players push in or pull out, kept in step across clients by Photon RPCs. While
 * the player looks at it, Update shows its clue text with a push, pull or stuck prompt, and on the
 * use key it sends PushOrPullRPC to all clients. Each client moves the book and reports the book's
 * Order to its own PushableBookPuzzle, which judges the sequence. Setup is buffered, so late
 * joiners still get the clue text, correctness and order.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class PushableBook : MonoBehaviourPun
{
    public LocalizedString PushBookString;
    public LocalizedString PullBookString;
    public LocalizedString StuckBookString;

    public bool IsCorrect;
    public int Order;

    public bool IsPushed;

    private PushableBookPuzzle PushableBookPuzzle;

    private Examinable Examinable;
    private string Text;
    private TextMeshProUGUI HelpText;

    private float StartingX;    

    private void Start()
    {
        Examinable = GetComponent<Examinable>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        StartingX = transform.localPosition.x;
        PushableBookPuzzle = FindObjectOfType<PushableBookPuzzle>();
    }

    private void Update()
    {
        if(Examinable.IsLooking)
        {
            SetAppropriateText();

            if (GameInputManager.GetKeyDown(GameInputManager.USE))
            {
                PushOrPull();
            }
        }
        else if(Examinable.WasLooking)
        {
            Examinable.WasLooking = false;
            HelpText.text = "";
        }
    }

    public void Setup(string text, bool isCorrect, int order)
    {        
        photonView.RPC("SetupRPC", RpcTarget.AllBuffered, text, isCorrect, order);
    }

    [PunRPC]
    public void SetupRPC(string text, bool isCorrect, int order)
    {
        // The text argument is a key into the "Game" localization table, resolved on each
        // receiving client.
        Text = new LocalizedString("Game", text).GetLocalizedString();
        IsCorrect = isCorrect;
        Order = order;        
    }

    public void Reset()
    {
        photonView.RPC("ResetRPC", RpcTarget.All);
    }

    [PunRPC]
    public void ResetRPC()
    {        
        Pull();
    }

    private void SetAppropriateText()
    {
        if (IsPushed)
        {
            // An Order of -1 marks an unordered book that may be pulled back; an ordered book
            // stays stuck once pushed until ResetRPC.
            if(Order == -1)
            {
                HelpText.text = $"\"{Text}\"\n\n" + GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, PullBookString);
            }
            else
            {
                HelpText.text = StuckBookString.GetLocalizedString();
            }
        }
        else
        {
            HelpText.text = $"\"{Text}\"\n\n" + GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, PushBookString);
        }
    }

    private void PushOrPull()
    {
        photonView.RPC("PushOrPullRPC", RpcTarget.All);
    }

    [PunRPC]
    public void PushOrPullRPC()
    {
        if (IsPushed)
        {
            if (Order != -1)
            {
                // A stuck book ignores the press, and the puzzle is not told about it.
                return;
            }

            Pull();
        }
        else
        {
            Push();
        }

        PushableBookPuzzle.BookUpdated(Order);
    }

    private void Push()
    {
        // Offsets from StartingX rather than the current x, so a repeated push never moves the
        // book more than 0.2 units.
        transform.localPosition = new Vector3(StartingX - 0.2f, transform.localPosition.y, transform.localPosition.z);
        IsPushed = true;
    }

    private void Pull()
    {
        transform.localPosition = new Vector3(StartingX, transform.localPosition.y, transform.localPosition.z);
        IsPushed = false;
    }
}
