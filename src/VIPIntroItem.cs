/*
 * A selectable entry in the VIP intro list: a rules entry, a benefits entry or one VIP level.
 * SetContent picks the kind from lv and sets the icon, the title and a localization key that
 * Description resolves on demand. Clicking highlights the item and reports it to the owning
 * VIPSwitchTabItem_Intro.
 */
using UnityEngine;

public class VIPIntroItem : MonoBehaviour 
{
	public enum EItemType{
		Type_LVItem,
		Type_Benefit,
		Type_Rule,
		Type_VIP,
	}
	public UISprite					Icon;
	public UISprite					Edge;
	public UILabel					Name;
	public GameObject				Highlight;

	private string					DescriptionKey;

	private int						LV;

	public VIPGiftPackData			giftData;
	
	private EItemType				Type;

	private VIPSwitchTabItem_Intro	ItemsContainer;
	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(this.gameObject).onClick = OnItemSelected;
	}

	private void OnItemSelected(GameObject obj)
	{
		OnSelected(true);
	}

	public string Description
	{
		get
		{
			// Benefits entries have an empty key and so an empty description.
			if(string.IsNullOrEmpty(DescriptionKey)) return string.Empty;
			return DataStr.getString(DescriptionKey);
		}
	}

	public void OnSelected(bool bSelected)
	{
		Highlight.SetActive(bSelected);
		if(bSelected && ItemsContainer != null)
		{
			ItemsContainer.OnSelectItem(this);
		}
	}

	public void SetContent(VIPSwitchTabItem_Intro container, int lv)
	{
		ItemsContainer = container;
		// 0 gives the rules entry and -1 the benefits entry. Other values below 1 set only the
		// icon, edge and LV.
		if(lv < 1)	/// < 1 is rule or benefit
		{
			Icon.spriteName = "vip_rules_icon";
			Edge.gameObject.SetActive(false);
			LV = lv;
			switch(lv)
			{
			case 0:
				Type = EItemType.Type_Rule;
				Name.text = DataStr.getString("vip.intro.title.rules");
				DescriptionKey = "vip.intro.des.rules";
				break;
			case -1:
				Type = EItemType.Type_Benefit;
				Name.text = DataStr.getString("vip.intro.title.benefits");
				DescriptionKey = string.Empty;
				break;
			}
		}
		else
		{
			LV = lv;
			if(PlayerInfoProxy.Instance() == null || PlayerInfoProxy.Instance().data == null)
				Edge.gameObject.SetActive(false);
			else
				Edge.gameObject.SetActive(lv <= PlayerInfoProxy.Instance().data.VIPLV);
			Name.text = DataStr.getString("vip.intro.level",lv);
			PlayerInfo pInfo = PlayerInfoProxy.GetPlayerInfo();
			if(pInfo != null && lv <= pInfo.VIPLV)
                DescriptionKey = "vip.intro.des.reachedLv" + lv;
			else
                DescriptionKey = "vip.intro.des.newLv" + lv;
			// Sprite names use two digits: lv 5 gives "vip_lv_05" and lv 12 gives "vip_lv_12".
			Icon.spriteName = lv < 10? "vip_lv_0" + lv : "vip_lv_" + lv;
			Type = EItemType.Type_LVItem;
		}
	}

	public int VIPLV
	{
		get
		{
			return LV;
		}
	}

	public EItemType ItemType
	{
		get
		{
			return Type;
		}
	}
}
