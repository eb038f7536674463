/**
 * A countdown (seconds from now) or a ring effect for the side tool bar button with the tag, with an
 * optional title and texture.
 */
public class SideButtonCountdownVO
{
	public string tag;
	public long countdown;
	public bool bShowRingEffect;
	public bool bFire;
	public string labelText;
	public string texPath;
	/** show the countdown also when the button is not selected */
	public bool bShowAlways;

	public SideButtonCountdownVO(string tag, long countdown, bool bShowRingEffect, bool bFire, string labelText = "", string texPath = null, bool bShowAlways = false)
	{
		this.tag = tag;
		this.countdown = countdown;
		this.bShowRingEffect = bShowRingEffect;
		this.bFire = bFire;
		this.labelText = labelText;
		this.texPath = texPath;
		this.bShowAlways = bShowAlways;
	}
}
