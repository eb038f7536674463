using UnityEngine;
using PrideRo;

public class InboxTip : MonoBehaviour 
{
    public UILabel lb_num;
    public UISprite sp_num_bg;
    public UITweener ani_inbox;
    public UIImageButton btn_inbox;

    public void SetContent(PlayerInfo pInfo)
    {
        if (!FTEProxy.IsStageComplete((int)STAGE.STAGE_0))
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);

        int unread = pInfo.newMail;
        if (unread < 0)
            return;
		updateNumber(unread);
    }

	public void updateNumber(int unread)
	{
		lb_num.SetLabel(unread < 10 ? unread.ToString() : "9+");
        bool val = unread > 0;
        lb_num.gameObject.SetActive(val);
        sp_num_bg.gameObject.SetActive(val);
        ani_inbox.enabled = val;
	}
}
