/*
 * Fills the upgrade detail panel for one castle defense item, covering wall, gate or troops, with
 * current and next level stats, resource costs and an upgrade button. Opening it sets the shared
 * CastleBaseView.viewType to UPGRADE so the castle screen refreshes it on new data, and Close sets
 * it back to MAIN. Enhance sends the stored castle id and item type to
 * CastleSiegeProxy.upgradeNPC.
 */
using PrivetorLab.Core;
using UnityEngine;

public class CastleEnterUpgradeInfoView : CastleBaseView
{
    public UISlider curLevelProgressBar;
    public UILabel curLevel;
    public UILabel culLevelHp;
    public UILabel curRecoverHpLabel;
    public GameObject curRecoverHpObj;

    public UILabel curLevelAttack;
    public UILabel descLabel;

    public UILabel nextLevelHp;
    public UILabel nextRecoverHpLabel;
    public GameObject nextRecoverHpObj;
    public UILabel nextLevelAttack;

    public UILabel costGold;
    public UILabel costStone;
    public UILabel costWood;

    public UISprite itemIcon;

    public UILabel title;
    public UILabel maxLevelTip;

    public CastleDefenseItemView.DefenseItemType itemType;
    public string castleId;
    public UIImageButton enhanceButton;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SetContent(CastleDefenseItemVO dataVo,CastleDefenseItemView.DefenseItemType type ,string id)
    {
        // Setting viewType before showing marks this panel as the one
        // CastleEnterStateView.SetContent must refresh.
        CastleBaseView.viewType = CastleBaseView.CastleEnterStateViewType.UPGRADE;
		
        base.ShowView(null);

        itemType = type;
        castleId = id;
        SetButtonState(dataVo);
        // When the maximum is 0 the bar is not touched and keeps its previous value, which avoids
        // a division by zero.
        if (dataVo.maxProgressValue != 0)
        {
            curLevelProgressBar.sliderValue = (float)(dataVo.curProgressValue) / (float)(dataVo.maxProgressValue);
        }
        curLevel.text = "Lv" + dataVo.curLevel.ToString();
        culLevelHp.text = dataVo.curLevelHp.ToString();
        curLevelAttack.text = (dataVo.curLevelAttack).ToString();
        nextLevelHp.text = dataVo.nextLevelHp.ToString();
        nextLevelAttack.text = dataVo.nextLevelAttack.ToString();
        // A zero cost is shown as " - " rather than 0. The colour is then white when the player
        // holds at least that much of the resource and red otherwise.
        costGold.text = (dataVo.costGold == 0)? " - ": dataVo.costGold.ToString();
        costStone.text = (dataVo.costStone == 0)?" - ":dataVo.costStone.ToString();
        costWood.text = (dataVo.costWood == 0)?" - ":dataVo.costWood.ToString();

        PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();
        
        costGold.color = (dataVo.costGold <= info.gold) ? Color.white : Color.red;
        costStone.color = (dataVo.costStone <= info.stone) ? Color.white : Color.red;
        costWood.color = (dataVo.costWood <= info.wood) ? Color.white : Color.red;

        switch (itemType)
        {
            case CastleDefenseItemView.DefenseItemType.WALL:
                title.text = DataStr.getString("castle.view.wall");
                itemIcon.spriteName = "castle_button_wall";
                descLabel.text = string.Format(DataStr.getString("castle.view.wall_desc"), DataStr.getString("castle.view.wall"), DataStr.getString("castle.view.guard"));
                curRecoverHpObj.SetActive(false);
                nextRecoverHpObj.SetActive(false);
                break;
            case CastleDefenseItemView.DefenseItemType.GATE:
                title.text = DataStr.getString("castle.view.gate");
                itemIcon.spriteName = "castle_button_gate";
                descLabel.text = string.Format(DataStr.getString("castle.view.wall_desc"), DataStr.getString("castle.view.gate"), DataStr.getString("castle.view.guard")); 
                curRecoverHpObj.SetActive(false);
                nextRecoverHpObj.SetActive(false);
                break;
            case CastleDefenseItemView.DefenseItemType.TROOPS:
                title.text = DataStr.getString("castle.view.troop");
                itemIcon.spriteName = "castle_button_guard";
                descLabel.text = string.Format(DataStr.getString("castle.view.troops_desc"), DataStr.getString("castle.view.troop"), DataStr.getString("castle.view.wall"), DataStr.getString("castle.view.gate")); 
                // Converts seconds to minutes and truncates to one decimal. For example, 90 s
                // gives 15 and shows 1.5, while 100 s gives 16.66, truncated to 16, and shows 1.6.
                int c = (int)(dataVo.curLevelHPRecoverSecs / 60f * 10);
                int n = (int)(dataVo.nextLevelHPRecoverSecs / 60f * 10);
                curRecoverHpLabel.text = string.Format(DataStr.getString("castle.view.troops_recovery_2"), dataVo.curLevelHPRecover, (float)c / 10f );
                nextRecoverHpLabel.text = string.Format(DataStr.getString("castle.view.troops_recovery_2"), dataVo.nextLevelHPRecover, (float)n / 10f ); 
                curRecoverHpObj.SetActive(true);
                nextRecoverHpObj.SetActive(true);
                break;
        }
        itemIcon.MakePixelPerfect();
    }

    private void SetButtonState(CastleDefenseItemVO dataVo)
    {
        // Below max level the button is clickable only when all three costs are covered. The
        // target sprite is taken from normalSprite after the choice, so a blocked button shows the
        // disabled sprite. At max level the button's parent is hidden and the max-level tip is
        // shown.
        if (!dataVo.isMaxLevel)
        {
            if (CanUpgrade(dataVo))
            {
                enhanceButton.collider.enabled = true;
                enhanceButton.normalSprite = "button_nest_gree";
                enhanceButton.hoverSprite = "button_nest_gree";
            }
            else {
                enhanceButton.collider.enabled = false;
                enhanceButton.normalSprite = enhanceButton.disabledSprite;
                enhanceButton.hoverSprite = enhanceButton.disabledSprite;
            }
            enhanceButton.target.spriteName = enhanceButton.normalSprite;
            enhanceButton.transform.parent.gameObject.SetActive(true);
            maxLevelTip.enabled = false;
        }
        else
        {
            enhanceButton.transform.parent.gameObject.SetActive(false);
            maxLevelTip.enabled = true;
        }
    }

    private bool CanUpgrade(CastleDefenseItemVO dataVo)
    {
        PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();
        if (info.gold >= dataVo.costGold && info.stone >= dataVo.costStone && info.wood >= dataVo.costWood)
        {
            return true;
        }
        return false;
    }

    void Close()
    {
        base.DisableView();
        CastleBaseView.viewType = CastleBaseView.CastleEnterStateViewType.MAIN;
    }

    void Enhance()
    {
        // The item type is sent as its integer value in text, for example "1" for a type whose
        // value is 1.
        innerProxy.upgradeNPC(castleId,((int)itemType).ToString());
    }

    public CastleSiegeProxy innerProxy
	{
		get{return (ApplicationFacade.Instance.RetrieveProxy("CastleSiegeProxy")) as CastleSiegeProxy;}
	}
}
