/*
 * Shows one of the player's teams in the versus carousel by storing its side data and drawing its
 * hero card, foil flag and border.
 */
using UnityEngine;

public class VersusSelfTeam : MonoBehaviour
{
    public VersusSideVO selfVO;
    public OTA_UITexture leftCard;
    public EXT_UITiledSprite borderLeft;

	void Start ()
	{
	
	}

    public void SetContent(VersusSideVO sv)
    {
        selfVO = sv;
        string imgid = selfVO.hero.imgID.ToString();
        int imgVerion = GDSProxy.Instance.GetOTAResVersion(imgid);
        leftCard.SetCardRes(imgid, Card.CardSizeT.SIZE_640_960, imgVerion, AssetPoolId.CARD_640, false, null, selfVO.hero.isFoil);
        borderLeft.spriteName = BorderSpriteName.getSpriteByBorderType2(selfVO.hero.borderType);
    }
}
