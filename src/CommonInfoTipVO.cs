/** Content of the floating info tip (CommonInfoView). */
public class CommonInfoTipVO
{
	public string infoText;
	/// <summary>
	/// The depth the tip is placed at.
	/// </summary>
	public float z;
	// seconds before the tip fades; 0 keeps the default
	public float showTime;
}
