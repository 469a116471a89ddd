




/// <summary>
/// Shop entry whose owned count mirrors the save's UpgradedTorches counter, which goes up by one on
/// each purchase.
/// </summary>
public class UpgradedTorchItemHandler : ItemHandler
{
    
    public override void SetOwnedAmountFromSave()
    {
        OwnedAmount = SaveLoad.SaveFile.UpgradedTorches;
    }

    public override void UpdateSaveFileBought()
    {
        SaveLoad.SaveFile.UpgradedTorches++;
    }
}
