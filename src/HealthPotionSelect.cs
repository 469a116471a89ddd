/*
 * Ties the shared item-selection logic to the "healthPotion" player custom property and to the
 * health potion count held in the save file.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;

public class HealthPotionSelect : SelectableItem
{
    #region implemented abstract members of SelectableItem

    protected override string GetPropertyName()
    {
        return "healthPotion";
    }

    protected override int GetSaveFileAmount()
    {
            return SaveLoad.SaveFile.HealthPotions;
    }


    protected override object GetCustomProperty(Player player)
    {
        return player.CustomProperties["healthPotion"];
    }
    #endregion
}
