/*
 * Fills a card tile with the level, HP, attack and cost labels, the middle-size card texture, and
 * rows of star and bean sprites. SetContent takes a RewardCardVO and hands it straight to
 * SetDeckVO as a DeckItemVO.
 */
using UnityEngine;
using PrivetorLab.Core;

public class CardObj : MonoBehaviour
{
	public UILabel l_name;
	public EXT_UITexture image;
	public UILabel lb_level;
	public UILabel lb_hp;
	public UILabel lb_atk;
	public UILabel lb_cost;

    public GameObject go_starlist;
    public GameObject go_beanlist;

    public void SetContent(RewardCardVO card)
    {
        SetDeckVO(card);
    }
    

    public void SetDeckVO(DeckItemVO card)
    {
        lb_level.text = card.level.ToString();
        lb_hp.text = card.HP.ToString();
        lb_atk.text = card.ATK.ToString();
        lb_cost.text = card.cost.ToString();

        image.setTexture(TextureManager.Instance.GetMiddleCard(card.imgID + ""), false);

        // evolveLevel drives the bean row and star drives the star row.
        setBeanAndStar(card.evolveLevel, card.star);
    }
  
    /// <summary>
    /// go_starlist needs at least 7 children and go_beanlist at least 4, or GetChild fails. For
    /// example, star = 3 activates stars 0 to 2 at x = 0, 15 and 30. bean = 2 turns beans 0 and 1
    /// red and beans 2 and 3 gray.
    /// </summary>
    protected void setBeanAndStar(int bean, int star)
    {

        if (go_starlist != null)
        {
            for (int i = 0; i < 7; i++)
            {
                var starlist = go_starlist.transform.GetChild(i).gameObject;
                if (starlist != null)
                {

                    starlist.SetActive(i < star);
                    starlist.transform.localPosition = new Vector3(i * 15, 0, 0);

                }
            }
        }
        if (go_beanlist != null)
        {
            for (int i = 0; i < 4; i++)
            {
                UISprite beanlist = go_beanlist.transform.GetChild(i).GetComponent<UISprite>();
                // Children without a UISprite are skipped.
                if (beanlist != null)
                {


                    beanlist.spriteName = i < bean ? "common_icon_bean_red" : "common_icon_bean_red_gray";
                    beanlist.transform.localScale = new Vector3(25, 25, 1);


                }
            }
        }
    }
}
