/*
 * Shows a message for a limited time: SetText writes the text and restarts the timer, and Update
 * clears the text once the accumulated time exceeds TimeToShow.
 */
using TMPro;
using UnityEngine;

public class EventTextHandler : MonoBehaviour
{
    public TextMeshProUGUI TextComponent;

    public float TimeToShow;
    public float CurrentTimeShowing;

    public bool IsShowing;
    // Start is called before the first frame update
    void Start()
    {
        TextComponent.text = "";
    }

    // Update is called once per frame
    void Update()
    {
        if (IsShowing)
        {
            CurrentTimeShowing += Time.deltaTime;
        }

        // CurrentTimeShowing stays past the limit until SetText resets it to zero, so this branch
        // clears the text again each frame.
        if (CurrentTimeShowing > TimeToShow)
        {
            TextComponent.text = "";
            IsShowing = false;
        }

        
    }

    public void SetText(string text)
    {
        TextComponent.text = text;
        CurrentTimeShowing = 0;
        IsShowing = true;
    }

    public string GetText()
    {
        return TextComponent.text;
    }
}
