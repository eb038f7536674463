/*
 * Top bar for wheel war decks. It shows whether the attack or defend group is being edited, and
 * disables the active group's button so only the other groups can be picked.
 */
using UnityEngine;

public class DeckTopWheelWarInfo : DeckTopBaseInfo {
	public UILabel			labelType;
	public UIImageButton[]	buttons;

    public override void SetContent()
    {
		WheelWarDeckEditVO	vo = TournamentProxy.Instance.curWheelWarEdit;
		// With no wheel war edit loaded, the bar is left untouched.
		if (vo == null) return;

		for (int	i = 0; i < buttons.Length; i++)
		{
			buttons[i].isEnabled = (i != vo.curGroup);
		}
		string	str = vo.isAttack ? "ga.kof.attackgroup" : "ga.kof.defendgroup";
		labelType.text = DataStr.getString(str);
    }

	void HandleClickParty(int group)
	{
        SoundHelper.PlaySFX("UI/Button/Tap");
		// The group switch goes out as a notification, and the buttons are updated locally right
		// away.
		ApplicationFacade.Instance.SendNotification("menu_option_wheel_war_deck_group", group);
		for (int	i = 0; i < buttons.Length; i++)
		{
			buttons[i].isEnabled = (i != group);
		}
	}

    void OnClickParty1()
    {
		// Party buttons one to three map to groups 0 to 2.
		HandleClickParty(0);
    }

    void OnClickParty2()
    {
		HandleClickParty(1);
    }

    void OnClickParty3()
    {
		HandleClickParty(2);
    }
}
