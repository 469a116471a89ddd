/*
 * Drives a ghost that players talk to for colour hints and, once the puzzle is complete, a final
 * answer. SetupGhost and SetComplete go through buffered RPCs, so every client holds the same
 * colour names, answer and completion state. The speeches run only on the client that pressed use.
 * Update shows the prompt while the ghost is looked at and enforces a cooldown between talks.
 */
using Photon;
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Localization;

public class Ghost : MonoBehaviourPun
{
    /// <summary>
    /// Cooldown in seconds. Each speech lasts 15 seconds, so a smaller value lets a new speech
    /// start while the old one is still writing to the event text.
    /// </summary>
    public float TimeBetweenInteractions;
    public LocalizedString SpeakToGhostString, GhostLine1String, GhostLine2String, GhostLine3String, GhostComplete1String;
    private string GhostAnswer, ShirtColour, TrouserColour, DressColour;
    public bool Complete = false;
    private float TimeSinceLastInteraction;

    private Examinable Examinable;
    private TMPro.TextMeshProUGUI HelpText;
    private EventTextHandler EventTextHandler;
    private Colours Colours;

    void Awake()
    {
        Examinable = GetComponent<Examinable>();
        EventTextHandler = FindObjectOfType<EventTextHandler>();
        Colours = FindObjectOfType<Colours>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TMPro.TextMeshProUGUI>();
        // Starting the timer at the cooldown value makes the ghost usable almost at once; because
        // the check is strict, it opens on the frame after deltaTime has been added once.
        TimeSinceLastInteraction = TimeBetweenInteractions;

    }

    // Update is called once per frame
    void Update()
    {
        if (Examinable.IsLooking)
        {
            // While the cooldown runs, the prompt is not refreshed and key presses are ignored.
            if (TimeSinceLastInteraction > TimeBetweenInteractions)
            {
                HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, SpeakToGhostString);

                if (GameInputManager.GetKeyDown(GameInputManager.USE))
                {
                    if (!Complete)
                    {
                        StartCoroutine(StartGhostSpeech());
                        TimeSinceLastInteraction = 0;
                    }
                    else
                    {
                        StartCoroutine(StartCompleteSpeech());
                        TimeSinceLastInteraction = 0;
                    }
                }
            }
        }
        else if (Examinable.WasLooking)
        {
            Examinable.WasLooking = false;
            HelpText.text = "";
        }

        // The timer keeps growing while nobody looks, so the cooldown also runs out away from the
        // ghost.
        TimeSinceLastInteraction += Time.deltaTime;
    }

    public void SetupGhost(string answer, ColourEnum shirtColour, ColourEnum trouserColour, ColourEnum dressColour)
    {
        photonView.RPC("SetupGhostRPC", RpcTarget.AllBuffered, answer, shirtColour, trouserColour, dressColour);
    }

    public void SetComplete()
    {
        // Buffered like the setup, so players who join later also see the ghost complete.
        photonView.RPC("SetCompleteRPC", RpcTarget.AllBuffered);
    }

    [PunRPC]
    public void SetupGhostRPC(string answer, ColourEnum shirtColour, ColourEnum trouserColour, ColourEnum dressColour)
    {
        // Each client resolves these strings in its own current locale when the RPC arrives: the
        // answer from the Game table, and the colour names from Colours.
        GhostAnswer = new LocalizedString("Game", answer).GetLocalizedString();
        ShirtColour = Colours.GetColour(shirtColour).Name.GetLocalizedString();
        TrouserColour = Colours.GetColour(trouserColour).Name.GetLocalizedString();
        DressColour = Colours.GetColour(dressColour).Name.GetLocalizedString();
    }

    [PunRPC]
    public void SetCompleteRPC()
    {
        Complete = true;
    }

    IEnumerator StartGhostSpeech()
    {
        // Play the first ghost line 
        EventTextHandler.SetText(GhostLine1String.GetLocalizedString());
        yield return new WaitForSeconds(5.0f);

        // Play the second ghost line (with clues)
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("colour1", ShirtColour);
        parameters.Add("colour2", TrouserColour);
        parameters.Add("colour3", DressColour);
        // The three names fill the colour1, colour2 and colour3 placeholders in shirt, trousers,
        // dress order.
        EventTextHandler.SetText(GhostLine2String.GetLocalizedString(parameters));
        yield return new WaitForSeconds(5.0f);

        // Play the third ghost line
        EventTextHandler.SetText(GhostLine3String.GetLocalizedString());
        yield return new WaitForSeconds(5.0f);
    }

    IEnumerator StartCompleteSpeech()
    {
        // Play the first complete ghost line
        EventTextHandler.SetText(GhostComplete1String.GetLocalizedString());
        yield return new WaitForSeconds(5.0f);

        // Play the completing ghost line
        EventTextHandler.SetText(GhostAnswer);
        yield return new WaitForSeconds(5.0f);
    }

}
