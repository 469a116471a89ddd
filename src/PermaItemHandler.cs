/*
 * Shop entry for one-time purchases: it keeps ItemHandler's gold and renown checks and also hides
 * the buy button once OwnedAmount is above 0.
 */
using UnityEngine;

public abstract class PermaItemHandler : ItemHandler
{
    protected override void UpdateButtonState()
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
        if (OwnedAmount > 0)
        {
            Button.gameObject.SetActive(false);
            return;
        }
        Button.gameObject.SetActive(true);
    }
}
