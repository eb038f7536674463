/**
 * A GvG league (GDSVO.GvGLeague).
 */
public class GDS_GvGLeague
{
	/// <summary>
	/// The league's id.
	/// </summary>
	public int id;
}
