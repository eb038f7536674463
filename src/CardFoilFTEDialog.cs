/*
 * Tutorial dialog that fills reward slots from the player's foil item list, with labels and item
 * ids chosen by the isFoil flag. Enabling shows a screen mask and disabling hides it; closing
 * deactivates the object and sends a tutorial notification.
 */
using UnityEngine;

public class CardFoilFTEDialog : MonoBehaviour
{
	public CommonReward summonStone;
	public CommonReward[] clanStones;
	public UILabel tip;
	public UILabel clanTitle;
	
	void Start()
	{
	}
	
	void OnEnable()
	{
		MainContainer.ShowScreenMask(true,false,false,null,null,0.6f);
	}
	
	void OnDisable()
	{
		MainContainer.ShowScreenMask(false,false,false,null,null,0.6f);
	}
	
	public void SetItem(int itemId, CommonReward reward)
	{
		reward.SetContentCustomly(1, itemId,0,false,true,true,false,false);
	}
	
	public void Open(bool isFoil)
	{
		this.gameObject.SetActive(true);
		tip.text = DataStr.getString(isFoil? "foil.fte.awakenUse":"foil.fte.ascendUse");
		clanTitle.text = DataStr.getString(isFoil? "foil.fte.awakenShard":"foil.fte.ascendSoul");
		// If the player data or its foil list is null, only the labels change.
		if (PlayerInfoProxy.Instance().data != null && PlayerInfoProxy.Instance().data.foilItems != null)
		{
			FoilMarksVO[] vos = PlayerInfoProxy.Instance().data.foilItems;
			if (vos.Length > 0)
			{
				SetItem(vos[0].commonItemId, summonStone);
			}
			// Slots past the list length keep their old content: with three slots and two entries,
			// only slots 0 and 1 are filled.
			for(int i=0; i< clanStones.Length;i++)
			{
				if(i < vos.Length)	
				{
					SetItem(isFoil? vos[i].rareItemId:vos[i].recastItemId, clanStones[i]);
				}
			}
		}
	}
	
	void OnDialogClose()
	{
		this.gameObject.SetActive(false);
		ApplicationFacade.Instance.SendNotification("fte_command_msg", "fte_close_foil_dialog");
	}
}
