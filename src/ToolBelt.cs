
/// <summary>
/// One-time upgrade whose owned count is 1 while ToolBeltUpgrade is set in the save and 0
/// otherwise; buying it sets that flag.
/// </summary>
public class ToolBelt : PermaItemHandler
{
    public override void SetOwnedAmountFromSave()
    {
        if (SaveLoad.SaveFile.ToolBeltUpgrade)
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
        SaveLoad.SaveFile.ToolBeltUpgrade = true;
    }
}
