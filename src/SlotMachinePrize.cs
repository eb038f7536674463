/// <summary>
/// Splits a string on commas into one SlotMachineConfigEntity per piece, in order; empty pieces
/// still become entries, and an empty string gives one.
/// </summary>
public class SlotMachinePrize
{
    public SlotMachineConfigEntity[] items;

    public SlotMachinePrize(string str)
    {
        char sep = ',';
        string[] strSplit = str.Split(sep);
        items = new SlotMachineConfigEntity[strSplit.Length];
        for (int i = 0, j = strSplit.Length; i < j; i++)
        {
            items[i] = new SlotMachineConfigEntity(strSplit[i]);
        }
    }
}
