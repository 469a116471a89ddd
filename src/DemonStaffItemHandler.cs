
/// <summary>
/// Shop entry whose owned count mirrors the save's demonStaffs counter, which goes up by one on
/// each purchase.
/// </summary>
public class DemonStaffItemHandler : ItemHandler
{
    
    public override void SetOwnedAmountFromSave()
    {
        OwnedAmount = SaveLoad.SaveFile.demonStaffs;
    }

    public override void UpdateSaveFileBought()
    {
        SaveLoad.SaveFile.demonStaffs++;
    }
}
