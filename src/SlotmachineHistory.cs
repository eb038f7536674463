/// <summary>
/// Holds a single history flag and has no logic of its own.
/// </summary>
public class SlotmachineHistory
{
    public bool history;
}
