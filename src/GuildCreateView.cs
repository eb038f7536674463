/*
 * The form for creating a guild. SetContent empties both inputs, selects join type 1 and shows
 * needGold as the cost. The buttons send only an action name to actionHandler, which reads
 * GuildName, GuildDesc and JoinType back from the view.
 */
using UnityEngine;

using PrivetorLab.Core;

/**
 * Creating a guild: its name, description and join type, with the gold it costs.
 */
public class GuildCreateView : MonoBehaviour
{
	public const string AC_CREATE_BTN_CLICKED = "action_create_guild_clicked";
	public const string AC_CLOSE_BTN_CLICKED = "action_close_btn_clicked";

	public UIInput nameInput;
	public UIInput descInput;
	public JoinTypeItem joinTypeItem;
	public UILabel costLabel;
	public GameObject createButton;
	public GameObject closeButton;
	public IActionHandler actionHandler;

	void Start()
	{
		// The clicks go to actionHandler, which must be set before the first click, as the
		// mediator does in its constructor.
		UIEventListener.Get(createButton).onClick = OnCreateClicked;
		UIEventListener.Get(closeButton).onClick = OnCloseClicked;
	}

	public void SetContent(GuildVO vo)
	{
		nameInput.text = string.Empty;
		descInput.text = string.Empty;
		// Each time the form opens, the join type is reset to 1, the "anyone may join" choice.
		joinTypeItem.SetContent(1);
		costLabel.text = vo.needGold.ToString();
	}

	public string GuildName
	{
		get { return nameInput.text; }
	}

	public string GuildDesc
	{
		get { return descInput.text; }
	}

	public int JoinType
	{
		get { return joinTypeItem.joinType; }
	}

	void OnCreateClicked(GameObject go)
	{
		// No data is sent with the action; the handler reads the fields through the properties
		// above.
		actionHandler.handleAction(AC_CREATE_BTN_CLICKED, null, this);
	}

	void OnCloseClicked(GameObject go)
	{
		actionHandler.handleAction(AC_CLOSE_BTN_CLICKED, null, this);
	}
}
