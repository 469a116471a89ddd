/*
 * Lets the player slide this piece of a SlidingPuzzle while looking at it. Each frame, when a move
 * is possible, it shows a prompt, and on the use key it slides the piece at location into the
 * puzzle's empty spot.
 */
using TMPro;
using UnityEngine;

public class PuzzlePiece : MonoBehaviour
{
    public Vector2 location;

    private SlidingPuzzle Puzzle;

    private Examinable Examinable;
    
    private TextMeshProUGUI HelpText;
    // Start is called before the first frame update
    void Start()
    {
        Puzzle = GetComponentInParent<SlidingPuzzle>();
        Examinable = GetComponent<Examinable>();
        // The true argument lets the search also find a HelpText on an inactive object.
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Examinable.IsLooking && !Puzzle.Done)
        {
            if (Puzzle.GetSlideOption(location.x, location.y) != SlidingOption.NONE)
            {
                HelpText.text = "Press E to slide";
                if (GameInputManager.GetKeyDown(GameInputManager.USE))
                {
                    Puzzle.Slide(location, Puzzle.Empty);
                }
            }
        } else if (Examinable.WasLooking)
        {
            HelpText.text = "";
            Examinable.WasLooking = false;
        }
    }
}
