using UnityEngine;

/// <summary>
/// Plain data holder; nothing here validates type or imgID.
/// </summary>
public class TalkHeadIcon
{
	public string type;
	public int imgID;
	public int id;
	
	//this bool is only used for champion icon foilight
	public bool isFoil;
}
