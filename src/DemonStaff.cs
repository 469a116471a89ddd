/*
 * Staff attack with a cooldown. A shot spawns an effect on every client, turns the light off, and
 * blocks firing until RechargeTime seconds pass. Update measures its own frame time, advances the
 * recharge and message timers while not ready, and clears the recharging text when recharge ends
 * or after TimeToShowChargingText. A shot tried while recharging only sets ShowChargingText, which
 * Update shows on the next frame.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;

public class DemonStaff : AttackAction
{
    bool ReadyToFire = true;
    private string ChargingText = "Staff is still recharging";
    public GameObject MainEffect;
    public GameObject LightEffect;
    public float RechargeTime;
    public float TimeToShowChargingText;
    private float CurrentRechargeTimer = 0;
    bool ShowChargingText;
    bool ChargingTextSet;
    float ShowChargingTextTimer = 0;
    TextMeshProUGUI helpText;
    ItemHolder ItemHolder;
    Item Item;
    float MyDeltaTime;
    float LastUpdate;

    public override void Start()
    {
        base.Start();
        helpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        ItemHolder = FindObjectOfType<ItemHolder>();
        Item = GetComponent<Item>();
        LastUpdate = Time.time;
    }

    public override void Update()
    {
        // Time since this component's previous Update, taken from Time.time; LastUpdate is seeded
        // in Start, so the first value is the time since Start.
        MyDeltaTime = Time.time - LastUpdate;
        LastUpdate = Time.time;

        base.Update();

        if (!ReadyToFire)
        {
            if (ShowChargingText && !ChargingTextSet)
            {
                ChargingTextSet = true;
                helpText.text = ChargingText;
            }

            // Both timers advance only while not ready; with RechargeTime 3, readiness returns on
            // the first frame where the summed frame times reach 3 seconds.
            ShowChargingTextTimer += MyDeltaTime;
            CurrentRechargeTimer += MyDeltaTime;
        } else if (ShowChargingText)
        {
            ShowChargingText = false;
            ShowChargingTextTimer = 0f;
            // Text is cleared only while it still shows this staff's message, so text set
            // meanwhile by other components is kept.
            if (helpText.text == ChargingText)
            {
                helpText.text = "";
            }
        }
        if (CurrentRechargeTimer >= RechargeTime)
        {
            CurrentRechargeTimer = 0;
            ShowChargingText = false;
            ChargingTextSet = false;
            ShowChargingTextTimer = 0;
            ReadyToFire = true;
            UpdateLight(true);
            if (helpText.text == ChargingText)
            {
                helpText.text = "";
            }
        }
        // Hides the message after its display time even if recharge continues; ChargingTextSet is
        // reset so a later failed shot shows it again.
        if (ShowChargingTextTimer >= TimeToShowChargingText)
        {
            ShowChargingText = false;
            ChargingTextSet = false;
            ShowChargingTextTimer = 0;
            if (helpText.text == ChargingText)
            {
                helpText.text = "";
            }
        }
    }

    private void OnDisable()
    {
        // helpText is still null if the object is disabled before Start has run.
        if (helpText != null && helpText.text == ChargingText)
        {
            helpText.text = "";
        }
    }

    public override void PerformAction(GameObject performOn)
    {
        if (ReadyToFire)
        {
            // Position and direction come from the local firingPoint and are sent, so all clients
            // spawn the effect along the same ray.
            photonView.RPC("TriggerEffect", RpcTarget.All, firingPoint.transform.position, firingPoint.transform.forward);
        } else
        {
            ShowChargingText = true;
        }
    }

    [PunRPC]
    public void TriggerEffect(Vector3 startingPosition, Vector3 direction)
    {
        // The spawned effect is removed after 10 seconds.
        Destroy(Instantiate(MainEffect, startingPosition, Quaternion.LookRotation(direction)), 10f);
        UpdateLight(false);
        // Set on every client, so each client runs its own recharge timer in Update.
        ReadyToFire = false;
    }

    public override bool DestroyOnAction()
    {
        return false;
    }

    public void PickedUp()
    {
        // Brings the light, including the held copy's, back in line with readiness.
        UpdateLight(ReadyToFire);
    }

    private void UpdateLight(bool active)
    {
        // The held copy's light is switched only when the held item is this staff, compared by
        // PhotonView ID.
        if (ItemHolder.heldItem && ItemHolder.heldItem.photonView.ViewID == Item.photonView.ViewID)
        {
            ItemHolder.fakeItems[Item.fakeItemName].Go.transform.Find("LightHolder").gameObject.SetActive(active);
        }
        LightEffect.SetActive(active);
    }
}
