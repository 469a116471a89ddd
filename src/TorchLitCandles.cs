/*
 * Candle holder that takes a held candle, is lit by holding use with a lit torch, and is put out
 * by pressing use, synced through RPCs. While empty, Update only shows placement prompts and
 * accepts a held Candle. A lit candle burns down from maxburntime seconds, shrinking the shaft
 * along its z scale, and goes out and empties when time runs out. candleOn and candleOff raise
 * ToggledEvent; addCandle and removeCandle reset the holder without raising it.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;

public class TorchLitCandles : MonoBehaviourPun
{

    public GameObject candleFire;
    public GameObject candleFlame;
    public GameObject Light;
    public GameObject candleShaft;

    public bool on;

    private TextMeshProUGUI helpText;
    private ItemHolder ItemHolder;
    private bool holdingATorch = false;
    private Examinable Examinable;
    private HoldToActivate HoldToActivate;
    private bool TurningOff = false;
    private LocalizedString PlaceCandleString;
    private LocalizedString CanPlaceCandleString;
    private LocalizedString LightCandleString;
    private LocalizedString ExtinguishCandleString;

    // Start is called before the first frame update
    void Start()
    {
        helpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        Examinable = GetComponent<Examinable>();
        HoldToActivate = GetComponent<HoldToActivate>();
        ItemHolder = FindObjectOfType<ItemHolder>();
        helpText.text = "";
        PlaceCandleString = new LocalizedString("Game", "place_candle");
        CanPlaceCandleString = new LocalizedString("Game", "can_place_candle");
        LightCandleString = new LocalizedString("Game", "light_candle");
        ExtinguishCandleString = new LocalizedString("Game", "extinguish_candle");
    }

    // Update is called once per frame
    void Update()
    {
        // The early return skips burning and lighting while the holder is empty.
        if (!HasCandle)
        {
            if (Examinable.IsLooking && ItemHolder.heldItem && ItemHolder.heldItem.GetComponent<Candle>() != null)
            {
                helpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, PlaceCandleString);

                // Placing is only checked while looking at the holder with a Candle in hand.
                CheckAddCandle();
            }
            else if (Examinable.IsLooking)
            {
                helpText.text = CanPlaceCandleString.GetLocalizedString();
            }
            if (!Examinable.IsLooking && Examinable.WasLooking)
            {
                helpText.text = "";
                Examinable.WasLooking = false;
            }
            return;
        }

        // Taken before this frame's decrease; with 65 of 130 seconds left the shaft's z scale is
        // 0.5.
        float fractionLeft = this.burntime / maxburntime;
        // Saved before WasLooking is reset below, so the hold and reset logic further down still
        // see this frame's value.
        bool WasLooking = Examinable.WasLooking;
        if (on)
        {

            if (burntime > 0)
            {
                burntime -= Time.deltaTime;
                candleShaft.gameObject.transform.localScale = new Vector3(1, 1, fractionLeft);
            }
            // Burn-out runs on each client from its own timer and calls candleOff directly rather
            // than through an RPC.
            if (burntime < 0)
            {
                candleOff();
                HasCandle = false;
            }
        }
        
        if (ItemHolder.heldTorch != null)
        {
            holdingATorch = true;
        }
        else
        {
            holdingATorch = false;
        }

        if (!on && holdingATorch && Examinable.IsLooking && ItemHolder.heldTorch.GetComponent<LightControls>().turnedOn)
        {
            helpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, LightCandleString);

        }
        else if (on && Examinable.IsLooking)
        {
            helpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, ExtinguishCandleString);
        }

        if (!Examinable.IsLooking && Examinable.WasLooking)
        {
            helpText.text = "";
            Examinable.WasLooking = false;
        }

        //Turns candle on after holding E
        if (GameInputManager.GetKeyHeld(GameInputManager.USE) && !on && !TurningOff && Examinable.IsLooking && holdingATorch && ItemHolder.heldTorch.GetComponent<LightControls>().turnedOn)
        {
            // CheckKeyHolding decides when the hold has lasted long enough; the RPC then lights
            // the candle on every client.
            if (HoldToActivate.CheckKeyHolding(WasLooking, GameInputManager.USE))
            {
                photonView.RPC("candleOn", RpcTarget.All);
            }
            
        } else if (WasLooking || Examinable.IsLooking)
        {
            // Partial hold progress is dropped whenever lighting conditions fail while the player
            // is or just was looking.
            HoldToActivate.Reset();
        }

        //Turns candle off when pressing 'E'
        if (GameInputManager.GetKeyDown(GameInputManager.USE) && on && Examinable.IsLooking)
        {
            // TurningOff blocks the hold-to-light branch until release, so the press that puts the
            // candle out cannot relight it.
            TurningOff = true;
            photonView.RPC("candleOff", RpcTarget.All);
        }

        //Stops for when E is released
        if (GameInputManager.GetKeyUp(GameInputManager.USE))
        {
            // Releasing the key ends the turn-off lock and drops any partial hold.
            TurningOff = false;
            HoldToActivate.Reset();
        }
    }

    private void CheckAddCandle()
    {
        if (GameInputManager.GetKeyDown(GameInputManager.USE))
        {
            // The holder is filled on all clients, then the held candle leaves the local
            // inventory.
            photonView.RPC("addCandle", RpcTarget.All);
            ItemHolder.DestroyFromInv(ItemHolder.heldItem);
        }
    }

    [PunRPC]
    public void candleOff()
    {
        Light.SetActive(false);
        candleFire.SetActive(false);
        candleFlame.SetActive(false);
        on = false;
        ToggledEvent.Invoke();
    }

    [PunRPC]
    public void candleOn()
    {
        Light.SetActive(true);
        candleFire.SetActive(true);
        candleFlame.SetActive(true);
        on = true;
        ToggledEvent.Invoke();
    }

    [PunRPC]
    public void addCandle()
    {
        Light.SetActive(false);
        candleFire.SetActive(false);
        candleFlame.SetActive(false);
        on = false;
        HasCandle = true;
        candleShaft.SetActive(true);
        // A new candle starts unlit with the full burn time and shaft length.
        burntime = maxburntime;
        candleShaft.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

    [PunRPC]
    public void removeCandle()
    {
        // Empties the holder and hides the shaft, with burn time reset for the next candle.
        Light.SetActive(false);
        candleFire.SetActive(false);
        candleFlame.SetActive(false);
        on = false;
        HasCandle = false;
        candleShaft.SetActive(false);
        burntime = maxburntime;
        candleShaft.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Burn times in seconds; a candle lit without pause goes out after about 130 seconds.
    /// </summary>
    private float burntime = 130;
    private float maxburntime = 130;
    /// <summary>
    /// Starts true, so holders begin with a candle.
    /// </summary>
    public bool HasCandle = true;
    /// <summary>
    /// Raised whenever the candle is lit or put out, including on burn-out.
    /// </summary>
    public UnityEvent ToggledEvent = new UnityEvent();
}
