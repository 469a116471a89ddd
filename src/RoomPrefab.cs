/*
 * Runs one room's puzzle. Start hides every puzzle item and records the starting poses of the note
 * and weights. SetupRiddle or SetupWeights then queues the items to reveal and picks a time limit
 * for the difficulty. ShowPuzzleItems, reached through the room's trigger button, seals the doors,
 * reveals the items and starts the timer. With no puzzle set, it simply marks the room complete
 * and unlocks it. Update fails the puzzle at the time limit and warns once past half of it.
 * MazeRoom is linked at instantiation from the view ID in the instantiation data.
 */
using System.Collections.Generic;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class RoomPrefab : MonoBehaviourPun, IPunInstantiateMagicCallback
{
    public GameObject RoomItems;
    public NoteTextHandler noteClue;
    public List<Answer> Answers;
    public HideableItem WeightPuzzleObjects;

    /// <summary>
    /// Filled by the setup methods and shown all at once by ShowPuzzleItems.
    /// </summary>
    private List<HideableItem> ItemsToShow = new List<HideableItem>();

    public float EasyRiddleTimeLimit;
    public float NormalRiddleTimeLimit;
    public float HardRiddleTimeLimit;
    
    public float EasyWeightTimeLimit;
    public float NormalWeightTimeLimit;
    public float HardWeightTimeLimit;

    public List<HideableItem> Weights;
    public PressWeightButton WeightButton;

    public List<LocalizedString> PuzzleStartVoiceLines;
    public List<LocalizedString> TimeWarningVoiceLines;
    public List<LocalizedString> CompeleteVoiceLines;
    public List<LocalizedString> FailVoiceLines;
    
    /// <summary>
    /// Stays false unless SetupRiddle or SetupWeights ran, which decides what the trigger button
    /// does.
    /// </summary>
    private bool isPuzzle;
    public bool complete;
    private float TotalTimeLimit;
    private float CurrentTimeTaken;
    private bool TimerStarted;
    private bool WarningShown;

    public List<Vector3> WeightStartingLocations = new List<Vector3>();
    public List<Quaternion> WeightStartingRotations = new List<Quaternion>();

    private EventTextHandler EventTextHandler;

    public MazeRoom MazeRoom;
    
    public Vector3 NoteStartingLocation;
    public Quaternion NoteStartingRotation;

    public bool isWeightPuzzle;
    
    
    
    // Start is called before the first frame update
    void Start()
    {
        EventTextHandler = FindObjectOfType<EventTextHandler>(true);
        
        noteClue.GetComponent<HideableItem>().Hide();
        Answers.ForEach(answer =>
        {
            answer.GetComponent<HideableItem>().Hide();
        });
        Weights.ForEach(weight =>
        {
            weight.Hide();
        });
        WeightButton.GetComponent<HideableItem>().Hide();
        WeightPuzzleObjects.Hide();

        // The poses are recorded once at Start, before any player moves the items; ReenableFloor
        // restores them.
        NoteStartingLocation = noteClue.transform.position;
        NoteStartingRotation = noteClue.transform.rotation;

        // Both lists are appended in Weights order, so index i refers to the same weight in each.
        Weights.ForEach(weight =>
        {
            WeightStartingLocations.Add(weight.transform.position);
        });
        Weights.ForEach(weight =>
        {
            WeightStartingRotations.Add(weight.transform.rotation);
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (TimerStarted)
        {
            CurrentTimeTaken += Time.deltaTime;

            // Example: with a limit of 60, the warning shows on the first frame past 30 and
            // failure comes at 60. OnWrongAnswer resets the timer, so the failure fires once per
            // start.
            if (CurrentTimeTaken >= TotalTimeLimit)
            {
                OnWrongAnswer();
            }
            else if (!WarningShown && CurrentTimeTaken > TotalTimeLimit / 2f)
            {
                ShowWarningText();
                WarningShown = true;
            }
        }
    }

    public void SetupRiddle(string clue)
    {
        // This method runs inside a buffered RPC on every client, so each client sets the note
        // text itself.
        noteClue.SetupTextRPC(clue);
        ItemsToShow.Add(noteClue.GetComponent<HideableItem>());
        
        isPuzzle = true;
        
        Answers.ForEach(answer =>
        {
            HideableItem answerHideable = answer.GetComponent<HideableItem>();
            ItemsToShow.Add(answerHideable);
        });

        // If no branch matches, TotalTimeLimit keeps its earlier value, which is zero unless it
        // was set before.
        if (GameController.Difficulty == Difficulty.EASY)
        {
            TotalTimeLimit = EasyRiddleTimeLimit;
        }
        else if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            TotalTimeLimit = NormalRiddleTimeLimit;
        }
        else if (GameController.Difficulty == 2)
        {
            TotalTimeLimit = HardRiddleTimeLimit;
        }
    }

    public void SetupWeights(string clue, int answer)
    {
        isPuzzle = true;
        isWeightPuzzle = true;
        
        noteClue.SetupTextRPC(clue);
        ItemsToShow.Add(noteClue.GetComponent<HideableItem>());
        
        ItemsToShow.AddRange(Weights);
        
        ItemsToShow.Add(WeightButton.GetComponent<HideableItem>());
        ItemsToShow.Add(WeightPuzzleObjects);
        
        // The answer becomes the target that HasCorrectWeight is checked against when the button
        // is pressed.
        WeightButton.GetComponent<WeightButton>().SetTargetWeight(answer);
        
        if (GameController.Difficulty == Difficulty.EASY)
        {
            TotalTimeLimit = EasyWeightTimeLimit;
        }
        
        if (GameController.Difficulty == Difficulty.MEDIUM)
        {
            TotalTimeLimit = NormalWeightTimeLimit;
        }
        else if (GameController.Difficulty == 2)
        {
            TotalTimeLimit = HardWeightTimeLimit;
        }
    }

    public void ShowPuzzleItems()
    {
        if (isPuzzle)
        {
            // Called directly rather than through photonView, so it runs only here. Each client
            // reaches it through the trigger button's RPC.
            MazeRoom.LockDoorsAndRememberRPC();
            ItemsToShow.ForEach(item => {
                item.gameObject.SetActive(true);
            });

            StartTimer();
            EventTextHandler.SetText(GetStartPuzzleText().GetLocalizedString());
        }
        else
        {
            // A room without a puzzle counts as solved as soon as its button is pressed.
            complete = true;
            MazeRoom.UnlockDoors();
        }
    }

    private void ShowWarningText()
    {
        // Picks one of the warning lines at random; the complete, fail and start texts below
        // choose theirs the same way.
        LocalizedString text = TimeWarningVoiceLines[RandomNumberGenerator.randomInt(0, TimeWarningVoiceLines.Count)];

        EventTextHandler.SetText(text.GetLocalizedString());
    }

    private void ShowCompleteText()
    {
        LocalizedString text = CompeleteVoiceLines[RandomNumberGenerator.randomInt(0, CompeleteVoiceLines.Count)];

        EventTextHandler.SetText(text.GetLocalizedString());
    }

    private void ShowFailText()
    {
        LocalizedString text = FailVoiceLines[RandomNumberGenerator.randomInt(0, FailVoiceLines.Count)];

        EventTextHandler.SetText(text.GetLocalizedString());
    }

    private LocalizedString GetStartPuzzleText()
    {
        return PuzzleStartVoiceLines[RandomNumberGenerator.randomInt(0, PuzzleStartVoiceLines.Count)];
    }

    public void OnWeightPuzzleAnswer(bool correct)
    {
        if (correct)
        {
            OnCorrectAnswer();
        }
        else
        {
            OnWrongAnswer();
        }
    }

    public void OnCorrectAnswer()
    {
        complete = true;
        // Success opens every door of the room plus the adjoining doors.
        MazeRoom.UnlockDoors();
        ResetTimer();
        ShowCompleteText();
    }

    public void OnWrongAnswer()
    {
        // MazeRoom drops the floor, resets the items and reopens the remembered doors.
        MazeRoom.OnWrongAnswer();
        ResetTimer();
        ShowFailText();
    }

    private void StartTimer()
    {
        TimerStarted = true;
    }

    private void ResetTimer()
    {
        TimerStarted = false;
        CurrentTimeTaken = 0;
    }

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Index 0 holds the MazeRoom view ID passed by MazeRoom.InstantiateRoom.
        int roomToSetViewId = (int)info.photonView.InstantiationData[0];

        MazeRoom = PhotonNetwork.GetPhotonView(roomToSetViewId).GetComponent<MazeRoom>();
    }
}
