/// <summary>
/// Construction allocates three attack and three defence rows, each holding twelve zero-initialised
/// ints.
/// </summary>
public class WheelWarParty
{
    public int[][] attack = new int[3][];
    public int[][] defence = new int[3][];

    public WheelWarParty()
    {
        for (int i = 0; i < 3; i++)
        {
            attack[i] = new int[12];
            defence[i] = new int[12];
        }
    }
}
