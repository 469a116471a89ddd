
/// <summary>
/// Shop entry whose owned count mirrors the save's barricades counter, which goes up by one on each
/// purchase.
/// </summary>
public class BarricadeItemHandler : ItemHandler
{

    public override void SetOwnedAmountFromSave()
    {
        OwnedAmount = SaveLoad.SaveFile.barricades;
    }

    public override void UpdateSaveFileBought()
    {
        SaveLoad.SaveFile.barricades++;
    }
}
