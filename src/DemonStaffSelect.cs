/*
 * Ties the shared item-selection logic to the "demonStaff" player custom property and to the demon
 * staff count held in the save file.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;

public class DemonStaffSelect : SelectableItem
{
    #region implemented abstract members of SelectableItem

    protected override string GetPropertyName()
    {
        return "demonStaff";
    }

    protected override int GetSaveFileAmount()
    {
        return SaveLoad.SaveFile.demonStaffs;
    }


    protected override object GetCustomProperty(Player player)
    {
        return player.CustomProperties["demonStaff"];
    }
    #endregion
}
