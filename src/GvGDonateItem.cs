/*
 * Shows one donation row and lets the player choose an amount with long-press plus and minus
 * buttons. SetContent fills the name, cost, donated total and available amount, taking the
 * available amount from gold or from item inventory. While a button is held, each update steps
 * inputCount by a growing amount and raises donateValueChangedHandler after every step. Releasing
 * a button resets the step size and stops the press sound.
 */
using System;
using UnityEngine;

public class GvGDonateItem : MonoBehaviour {

    public EXT_UITexture icon;
    public OTA_UITexture otaIcon;
    public UILabel lb_name;
    public UILabel lb_cost;
    public UILabel lb_donated;
    public UILabel lb_donate;

    public event EventHandler donateValueChangedHandler;

    public UILabel inputCount;
    public UILongPresser btn_plus;
    public UILongPresser btn_minus;
    public UIImageButton imgBtn_plus;
    public UIImageButton imgBtn_minus;

    public GvGDonateItemVO itemVO;
    /// <summary>
    /// The step size per update. It grows 1.5 times on each update and is truncated to an int,
    /// giving steps of 1, 1, 2, 3, 5 and so on. Releasing a button resets it to 1.
    /// </summary>
    private float m_speed = 1f;
    private int availableCount;
    /// <summary>
    /// The player's own donation cap. -1 means no cap.
    /// </summary>
    private int playerLimit = -1;

    void Start() {

        inputCount.text = "0";
        btn_plus.updateHandler += OnPlusPress;
		btn_plus.OnRelaseHandler += (object sender, EventArgs e) => {
			m_speed = 1f;
			SoundHelper.StopSFX("SFX/GvG/Building/Upgrade");
		};
		btn_plus.OnPressHandler += (object sender, EventArgs e) => {
			SoundHelper.PlaySFX("SFX/GvG/Building/Upgrade");
		};
        btn_minus.updateHandler += OnMinusPress;
		btn_minus.OnRelaseHandler += (object sender, EventArgs e) => {
			m_speed = 1f;	
			SoundHelper.StopSFX("SFX/GvG/Building/Upgrade");
		};

		btn_minus.OnPressHandler += (object sender, EventArgs e) => {
			SoundHelper.PlaySFX("SFX/GvG/Building/Upgrade");
		};
	}
	
	void Update() {
		
	}
    
    public void SetContent(GvGDonateItemVO vo, int _playerLimit =-1)
    {
        itemVO = vo;
        LoginRewardVO rewardVO = new LoginRewardVO();

        rewardVO.setValue(vo.extra.type, vo.extra.subtype, vo.extra.count);
        rewardVO.fixData();
        lb_name.text = rewardVO.fix_name;
        lb_cost.text = DataStr.getString("gvg.donate.text.cost") + vo.count.ToString();
        lb_donated.text = DataStr.getString("gvg.donate.text.donated") + vo.donated.ToString();
        // Both buttons are disabled once the donated amount reaches the cost. Nothing in
        // SetContent enables them again.
        if (vo.count == vo.donated)
        {
            imgBtn_plus.isEnabled = false;
            imgBtn_minus.isEnabled = false;
        }

        if (ResourcePathConfig.IsOTAItem(vo.extra.subtype))
        {
            otaIcon.SetMiscRes(rewardVO.fix_icon, false, AssetPoolId.GVG_OTHERS);
        }
        else
        {
            icon.setTexturePath(rewardVO.fix_icon, false);

        }

        // This type/subtype pair reads the player's gold instead of an item count.
        if (itemVO.extra.type == 3 && itemVO.extra.subtype == 4)
        {
            availableCount = PlayerInfoProxy.GetPlayerInfo().gold;
        }
        else
        {

            ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
            availableCount = itemProxy.GetItemCount(vo.extra.subtype);
        }
        playerLimit = _playerLimit;
        lb_donate.text = DataStr.getString("gvg.donate.text.available") + availableCount.ToString();
    }

    /// <summary>
    /// The ceiling is the smallest of the remaining cost, the available amount and, when it is 0 or
    /// more, playerLimit. For example, cost 10 with 4 donated leaves 6; with 20 available and a
    /// limit of 3 the ceiling is 3, so 2 plus a step of 2 is clamped to 3. The event fires even
    /// when the count does not change.
    /// </summary>
    public void OnPlusPress(object sender, SimpleEventArgs args)
    {
        int count = Convert.ToInt32(inputCount.text);
        int c = itemVO.count - itemVO.donated;
        int max = c < availableCount ? c : availableCount;

        if (playerLimit>=0)
        {
            max = Math.Min(playerLimit, max);
        }

        if (count < max)
        {
            int newcount = count + (int)m_speed;
            m_speed *= 1.5f;
            inputCount.text = Mathf.Clamp(newcount, 0, max).ToString();
        }

        if (donateValueChangedHandler != null)
        {
            donateValueChangedHandler(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// Steps down by the current step and clamps the result to between 0 and availableCount. The
    /// event fires on every call.
    /// </summary>
    public void OnMinusPress(object sender, SimpleEventArgs args)
    {
        int count = Convert.ToInt32(inputCount.text) - (int)m_speed;
        m_speed *= 1.5f;
        inputCount.text = Mathf.Clamp(count, 0, availableCount).ToString();
        if (donateValueChangedHandler != null)
        {
            donateValueChangedHandler(this, System.EventArgs.Empty);
        }
    }
}
