/*
 * Shows one ranking row: player name, points, rank text, a medal for ranks 1 to 3, and a point
 * icon. The point icon is either an atlas sprite or a texture loaded through ota_icon. SetIconName
 * has to be called before SetContent, because SetContent reads the stored icon settings. Clicking
 * a row with a positive user id asks PlayerInfoProxy for that player's details.
 */
using UnityEngine;

public class PlayerBattleRewardRankItem : MonoBehaviour {

    public UILabel lab_rank;
    public UILabel lab_playerName;
    public UILabel lab_point;
    public UISprite spr_rankBg;
    public UISprite spr_pointBg;
    public GameObject go_boxBg;
    public OTA_UITexture ota_icon = null;    

	private RankItemInof rankVo;
    private bool isOtaIcon = false;
    private string pointSprName = null;

	// Use this for initialization
	void Start () {
            UIEventListener.Get(gameObject).onClick = delegate(GameObject go) 
            {               
                // Rows with no real player, where the user id is zero or negative, ignore clicks.
                if (rankVo.userId <= 0)
                    return;
                PlayerInfoProxy proxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
                if(proxy != null)
                {
                    proxy.GetOtherPlayerInfo(rankVo.userId.ToString(), -1);
                }
        };
	}

    public void SetContent(RankItemInof vo)
    {
        // A null entry hides the row, which blanks unused slots at the end of a page.
        this.gameObject.SetActive(vo != null);
        if (vo == null)
            return;
        rankVo = vo;
        SetPointSprite();
        lab_playerName.text = rankVo.playerName;
        lab_point.text = rankVo.rankCount.ToString();
        int rankId = rankVo.rank;
        // Ranks above 100 and unranked values of zero or below both show "100+". For example, 150
        // and 0 both give "100+", and 42 gives "42".
        string rankStr = rankId > 100 || rankId <= 0 ? "100+" : rankId.ToString();
        lab_rank.text = rankStr;
        SetRankSprite();
    }

    public void NeedSowBg(int index)
    {
        // Only even rows show the box background (rows 0, 2 and 4), which gives alternating
        // stripes.
        go_boxBg.SetActive(index % 2 == 0);
    }

    public void SetIconName(string iconName,bool isOtaIcon)
    {
        pointSprName = iconName;
        this.isOtaIcon = isOtaIcon;
    }

    private void SetRankSprite()
    {
        if (rankVo == null)
            return;
        string sprName = null;
        switch (rankVo.rank)
        {
            case 1:
                sprName = "battle_icon_medal_gold";
                break;           
            case 2:
                sprName = "battle_icon_medal_silver";
                break;
            case 3:
                sprName = "battle_icon_medal_cuprum";
                break;
            default:
                sprName = null;
                break;
        }
        // Ranks other than 1, 2 and 3 hide the medal sprite.
        bool showGo = !string.IsNullOrEmpty(sprName);
        spr_rankBg.gameObject.SetActive(showGo);
        if(showGo)
        {
            spr_rankBg.spriteName = sprName;
        }
    }

    /// <summary>
    /// Chooses icons by page type. Honor shows no icon, Wise shows a fixed atlas sprite, and every
    /// other page shows the duel coin texture on ota_icon.
    /// </summary>
    private void SetPointSprite(PlayerBattleRewardPageType pageType)
    {
        string normalPointSprName = null;
        string filterPointSprName = null;
        switch (pageType)
        {
            case PlayerBattleRewardPageType.Honor:
                normalPointSprName = null;
                break;
            case PlayerBattleRewardPageType.Wise:
                normalPointSprName = "arena_icon_victory";
                break;
            default:
                normalPointSprName = null;
                filterPointSprName = DuelConfig.coinOtaName;
                break;

        }
        bool showGo = !string.IsNullOrEmpty(normalPointSprName);
        spr_pointBg.gameObject.SetActive(showGo);
        if(showGo)
        {
            spr_pointBg.spriteName = normalPointSprName;
        }
        if(ota_icon != null)
        {
            showGo = !string.IsNullOrEmpty(filterPointSprName);
            ota_icon.gameObject.SetActive(showGo);
            if(showGo)
            {
                ota_icon.SetMiscRes(filterPointSprName, false, AssetPoolId.DEFAULT, true, null);
            }
        }
        
    }

    private void SetPointSprite()
    {
        // With no icon name, both icon objects are hidden. Otherwise exactly one of them is shown,
        // selected by isOtaIcon.
        bool showGo = !string.IsNullOrEmpty(pointSprName);

        spr_pointBg.gameObject.SetActive(!isOtaIcon && showGo);

        ota_icon.gameObject.SetActive(isOtaIcon && showGo);
        if (!showGo)
            return;
        if (isOtaIcon)
        {            
            ota_icon.SetMiscRes(pointSprName, false, AssetPoolId.DEFAULT, true, null);
        }
        else
        {            
            spr_pointBg.spriteName = pointSprName;
        }

    }
}
