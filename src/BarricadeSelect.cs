/*
 * Ties the shared item-selection logic to the "barricade" player custom property and to the
 * barricade count held in the save file.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;

public class BarricadeSelect : SelectableItem
{
    #region implemented abstract members of SelectableItem

    protected override string GetPropertyName()
    {
        return "barricade";
    }

    protected override int GetSaveFileAmount()
    {
        return SaveLoad.SaveFile.barricades;
    }


    protected override object GetCustomProperty(Player player)
    {
        return player.CustomProperties["barricade"];
    }
    #endregion

}
