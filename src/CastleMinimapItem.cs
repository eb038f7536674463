/*
 * Fills one minimap row with a castle's name, state and clan icon, keeping the castle's id for the
 * list to read when the choice is confirmed.
 */
using UnityEngine;

public class CastleMinimapItem : MonoBehaviour 
{
	
	public UILabel castleName;
	public UILabel castleState;
	public UISprite castleClan;
	public UISlicedSprite highBG;
	private string castleId;
	
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
	
	}

	public string CastleID
	{
		get {return this.castleId;}
	}
	
	public void SetContent(CastleInfoVO info)
	{
		// On null info, no field is written and CastleID stays at its previous value.
		if (info != null && !string.IsNullOrEmpty(info.castleId.ToString()))
		{
			castleId = info.castleId.ToString();
			castleName.text = CastleMarcher.GetCastleName(info.castleId.ToString());
			castleState.text = CastleMarcher.GetCastleStateDescription(info.status);
			castleClan.spriteName = CastleMarcher.GetCastleClanSprite(info.ownClan,true);
		}
	}
	
	public void SetMessageTarget(GameObject go)
	{
		// Throws unless a UIButtonMessage sits on this object; it sends this row's clicks to go.
		this.gameObject.GetComponent<UIButtonMessage>().target = go;
	}
}
