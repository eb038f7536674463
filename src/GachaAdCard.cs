/*
 * Fills a card with data and adds its faction border sprite and coloured skill text. Either
 * overload stores the card so that a single click can open it in the card browser.
 */
using UnityEngine;
using PrideRo;

public class GachaAdCard : Card
{
	private DeckItemVO mData;

	public UILabel lb_skillDesc;
	public UISprite sp_faction;

	public GachaAdCard()
	{
	}

	public void SetAdContent(GachaAdCardVO vo)
	{
		if(vo == null || vo.card == null)
		{
			return;
		}
		mData = vo.card;

		DeckItemVO deckItemVO = vo.card;
		this.SetContent(deckItemVO, null, false, false);	

		_setFaction(deckItemVO);
		_setSkill(deckItemVO);
	}

	public void SetAdContent(DeckItemVO vo)
	{
		mData = vo;

        this.SetContent(vo, null, false, false);	

		_setFaction(vo);
		_setSkill(vo);
	}

	private void _setFaction(DeckItemVO vo)
	{
		// Clan 1 maps to camelot, 2 to druid and any other value to boss.
		string clanName = (vo.clan == 1) ? "camelot" : ((vo.clan == 2) ? "druid" : "boss");
		sp_faction.spriteName = ResourcePath.CARD_BOADER_CLAN_PREFIX + clanName;
	}

	private void _setSkill(DeckItemVO vo)
	{
		string skillName = DataStr.getString("skill.name." + vo.skillId);
		string skillDescription = DataStr.getString("skill.desc." + vo.skillId);
		// The skill name is coloured FFF1A4 and the description white.
		string skillDesc = "[FFF1A4]" + skillName + ":  [FFFFFF]" + skillDescription;

		Utils.SetLabel(lb_skillDesc, skillDesc);
	}

	void OnDisable()
	{
	}


	public void OnSingleClick()
	{
		ApplicationFacade.Instance.SendNotification(Notifications.COMMAND_SHOW_CARD_BROWSER, mData);
    }

}
