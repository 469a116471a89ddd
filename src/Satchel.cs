
/// <summary>
/// One-time upgrade whose owned count is 1 while SatchelUpgrade is set in the save and 0 otherwise;
/// buying it sets that flag.
/// </summary>
public class Satchel : PermaItemHandler
{
    public override void SetOwnedAmountFromSave()
    {
        if (SaveLoad.SaveFile.SatchelUpgrade)
        {
            OwnedAmount = 1;
        }
        else
        {
            OwnedAmount = 0;
        }
    }

    public override void UpdateSaveFileBought()
    {
        SaveLoad.SaveFile.SatchelUpgrade = true;
    }
}
