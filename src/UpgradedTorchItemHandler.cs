using SaveLoad;





/// <summary>
/// Upgraded torches are a stackable item.
/// </summary>
public class UpgradedTorchItemHandler : ItemHandler
{
    
    public override void SetOwnedAmountFromSave()
    {
        // The displayed count is read from the save.
        OwnedAmount = SaveFile.UpgradedTorches;
    }

    public override void UpdateSaveFileBought()
    {
        SaveFile.UpgradedTorches++;
    }
}
