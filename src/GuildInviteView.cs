/*
 * Handles the dialog for inviting a player to the guild. Send passes the trimmed input to the
 * guild proxy as either a user name or a uid, depending on the toggle, and then hides the dialog.
 * The toggle is unchecked whenever the dialog is disabled, so each opening starts in name mode.
 */
using UnityEngine;
using PrideRo;

public class GuildInviteView : MonoBehaviour 
{
    public UIInput playerNameInput;
    public GameObject sendGO;
    public GameObject closeBtn;
    public ToggleButton toggle_useUid;
  private GuildProxy gp;

  void Start()
  {
    UIEventListener.Get(sendGO).onClick = OnSendBtnClicked;
    UIEventListener.Get(closeBtn).onClick = OnCloseBtnClicked;
    gp = ApplicationFacade.Instance.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
  }

  void OnDisable()
  {
    toggle_useUid.isChecked = false;
  }

  public void OnNameSubmit(string input)
  {
  }

  public void OnSendBtnClicked(GameObject go)
  {
    bool isUseUid = IsUseUid();

    string str = playerNameInput.text.Trim();
    // Exactly one of userName and uid is non-null.
    string userName = isUseUid ? null : str;
    string uid = isUseUid ? str : null;

    gp.inviteJoinGuild(userName, uid);
    gameObject.SetActive(false);
  }

  public void OnCloseBtnClicked( GameObject go )
  {
    gameObject.SetActive(false);
  }

  private bool IsUseUid()
  {
    // Without a toggle the input is always treated as a name.
    if (toggle_useUid == null) return false;

    return toggle_useUid.isChecked;
  }
}
