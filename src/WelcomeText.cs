/*
 * Once the game has started, shows each localized welcome text in turn through the event text
 * handler, holding each one for five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class WelcomeText : MonoBehaviour
{
    public List<LocalizedString> Texts;

    private bool Done = false;

    private GameController GameController;
    private EventTextHandler EventTextHandler;

    // Start is called before the first frame update
    void Start()
    {
        GameController = FindObjectOfType<GameController>();
        EventTextHandler = FindObjectOfType<EventTextHandler>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Done && GameController.Started)
        {
            StartCoroutine(ShowText());
            // Done makes the coroutine start only once; otherwise a new sequence would begin on
            // every frame after the start.
            Done = true;
        }
    }

    IEnumerator ShowText()
    {
        foreach (LocalizedString text in Texts)
        {
            EventTextHandler.SetText(text.GetLocalizedString());
            // The last text is not cleared when the loop ends.
            yield return new WaitForSeconds(5f);
        }
    }
}
