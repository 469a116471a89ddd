/*
 * Lets a player examining this object press the use key to set the shared water back to the sea
 * level recorded in Start. The press goes out as an RPC to every client, so each client's press
 * count stays in step. At difficulty 2 or above only the first press lowers the water and later
 * presses show the broken message; below 2 every press lowers it.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using ProceduralWorlds.WaterSystem;
using UnityEngine.Localization;

public class LowerWater : MonoBehaviourPun
{
    public LocalizedString PressString;
    public LocalizedString BrokenString;
    public LocalizedString WaterLowering;
    private PWS_WaterSystem Water;
    private Examinable Examinable;
    private TextMeshProUGUI HelpText;
    private EventTextHandler EventTextHandler;
    private int Presses;
    private float OriginalSeaLevel;
    private float PressTimer;

    void Start()
    {
        Water = FindObjectOfType<PWS_WaterSystem>();
        Examinable = GetComponent<Examinable>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        EventTextHandler = FindObjectOfType<EventTextHandler>();
        OriginalSeaLevel = Water.SeaLevel;
    }

    void Update()
    {
        PressTimer += Time.deltaTime;
        if (Examinable.IsLooking)
        {
            SetText();
        }
        else if (Examinable.WasLooking)
        {
            Examinable.WasLooking = false;
            HelpText.text = "";
        }
    }

    private void SetText()
    {
        // The prompt shows before the first press and again once more than 10 seconds have passed
        // since the last one; Press resets the timer on every call.
        if (Presses == 0 || PressTimer > 10)
        {
            HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, PressString);
            if (GameInputManager.GetKeyDown(GameInputManager.USE))
            {
                photonView.RPC("Press", RpcTarget.All);
            }
        } else
        {
            HelpText.text = "";
        }
    }

    [PunRPC]
    public void Press()
    {
        if (GameController.Difficulty < 2 || Presses < 1)
        {
            Presses++;
            Water.UpdateSeaLevel(OriginalSeaLevel, false);
            EventTextHandler.SetText(WaterLowering.GetLocalizedString());
        } else
        {
            EventTextHandler.SetText(BrokenString.GetLocalizedString());
        }
        PressTimer = 0;
    }
}
