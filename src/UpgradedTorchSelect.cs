/*
 * Ties the shared item-selection logic to the "upgradedTorch" player custom property and to the
 * upgraded torch count held in the save file.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;

public class UpgradedTorchSelect : SelectableItem
{
    #region implemented abstract members of SelectableItem

    protected override string GetPropertyName()
    {
        return "upgradedTorch";
    }

    protected override int GetSaveFileAmount()
    {
        return SaveLoad.SaveFile.UpgradedTorches;
    }

    protected override object GetCustomProperty(Player player)
    {
        return player.CustomProperties["upgradedTorch"];
    }
    #endregion

}
