
/// <summary>
/// Shop entry whose owned count mirrors the save's HealthPotions counter, which goes up by one on
/// each purchase.
/// </summary>
public class HealthPotionItemHandler : ItemHandler
{
    
    public override void SetOwnedAmountFromSave()
    {
        OwnedAmount = SaveLoad.SaveFile.HealthPotions;
    }

    public override void UpdateSaveFileBought()
    {
        SaveLoad.SaveFile.HealthPotions++;
    }
}
