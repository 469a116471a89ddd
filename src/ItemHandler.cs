/*
 * Base class for one shop entry. Start finds the LoadoutController on the object named
 * LoadoutManager, loads the owned count from the save and fills the cost, owned and renown texts.
 * Each frame, Update copies gold from the save, re-evaluates the buy button and rereads the owned
 * count. Buy raises the count, lets the subclass record the purchase, subtracts Cost from gold,
 * saves and refreshes the loadout totals.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class ItemHandler : MonoBehaviour
{
    public TextMeshProUGUI CostText, OwnedText, RenownText;
    public Button Button;
    public int Cost;
    public int Renown;
    protected int OwnedAmount;

    private LoadoutController LoadoutController;
    protected int CurrentGold;

    public abstract void SetOwnedAmountFromSave();
    public abstract void UpdateSaveFileBought();

    private void Start()
    {
        LoadoutController = GameObject.Find("LoadoutManager").GetComponent<LoadoutController>();
        SetOwnedAmountFromSave();
        SetupText();
        // CurrentGold is still 0 at this point, so any Cost above 0 keeps the button hidden until
        // the first Update.
        UpdateButtonState();
    }

    private void Update()
    {
        CurrentGold = SaveLoad.SaveFile.Gold;
        UpdateButtonState();
        SetOwnedAmountFromSave();
        UpdateText();
    }

    /// <summary>
    /// Buy checks neither gold nor renown itself; it relies on UpdateButtonState having hidden the
    /// button.
    /// </summary>
    public void Buy()
    {
        OwnedAmount++;
        UpdateSaveFileBought();
        UpdateText();
        SaveLoad.SaveFile.Gold -= Cost;
        SaveLoad.SaveGame();
        LoadoutController.UpdateUI();
    }

    private void SetupText()
    {
        CostText.text = Cost.ToString();
        OwnedText.text = OwnedAmount.ToString();
        RenownText.text = Renown.ToString();
    }

    private void UpdateText()
    {
        OwnedText.text = OwnedAmount.ToString();
    }

    protected virtual void UpdateButtonState()
    {
        if (Cost > CurrentGold)
        {
            Button.gameObject.SetActive(false);
            return;
        }
        if (Renown > SaveLoad.SaveFile.Renown)
        {
            Button.gameObject.SetActive(false);
            return;
        }
        Button.gameObject.SetActive(true);
    }
}
