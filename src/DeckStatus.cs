/// <summary>
/// Shows the player's card count as "current/max", in red once current reaches max, and a VIP level
/// icon. UpdateCardNum clears the label first, so it stays empty when the proxy or its data is
/// missing. UpdataVIPIcon builds the sprite name from the VIP level, using the grey variant once
/// the VIP time has run out. It shows the icon only when the VIP feature is on and the level is
/// positive.
/// </summary>
public class DeckStatus : UnityEngine.MonoBehaviour
{
	public UILabel lb_cardNum;

    /// <summary>
    /// VIP图标
    /// </summary>
    public UISprite vip_icon;

	public void UpdateCardNum(){
		PrideRo.Utils.SetLabel(lb_cardNum, string.Empty);
		if(PlayerInfoProxy.Instance() != null){
			var info = PlayerInfoProxy.Instance().data;
			if(info != null){
				SetValue(info.curCard, info.maxCard);
			}
		}
	}

	public void SetValue(int crtNum, int maxNum){
		var str = crtNum + "/" + maxNum;
		if(crtNum >= maxNum){
			// The NGUI colour code [FF0000] turns the text red for a full or overfull deck.
			str = "[FF0000]" + str;
		}
		PrideRo.Utils.SetLabel(lb_cardNum, str);
	}

    /// <summary>
    /// 刷新VIP图标
    /// </summary>
    public void UpdataVIPIcon()
    {
        if (null == vip_icon)
            return;

        if (null == PlayerInfoProxy.Instance())
        {
            // With no proxy the icon is hidden, but a null player below leaves the icon as it was.
            vip_icon.gameObject.SetActive(false);
            return;
        }

        PlayerInfo player = PlayerInfoProxy.GetPlayerInfo();
        if (null == player)
            return;

        bool isShow = true;
        //VIP开关没开
        if (!ApplicationVO.IsFeatureOn((int)ApplicationVO.IsFeatureOnType.VIP))
        {
            isShow = false;
        }

        if (player.VIPLV <= 0)
        {
            isShow = false;
        }

        // Zero or negative remaining VIP seconds count as expired and select the "_grey" sprite.
        bool isNotExp = player.VIPLeftSecs > 0;
        int lv = player.VIPLV;

        if (isNotExp)
        {
            // Levels below 10 are zero-padded, so level 3 gives "vip_lv_03" and level 12 gives
            // "vip_lv_12".
            vip_icon.spriteName = lv >= 10 ? "vip_lv_" + lv : "vip_lv_0" + lv;
        }
        else
        {
            vip_icon.spriteName = (lv >= 10 ? "vip_lv_" + lv : "vip_lv_0" + lv) + "_grey";
        }

        vip_icon.gameObject.SetActive(isShow);
    }
}
