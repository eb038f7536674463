/*
 * Renders one reward slot: a card, an item, an equipment piece or a blank placeholder, with icon,
 * star row, border, count label, name and description. Input of several shapes (QuestRewardNewVO,
 * OTAItemData, EquipmentData, or a raw type/id/count) is funneled into
 * SetContentWithQuestRewardData. That method resets the stars and toggles, then dispatches to
 * SetCard, SetItem or SetEquipment. The last QuestRewardNewVO drawn is kept in BackupData. Add,
 * Remove and Number change its count and call Refresh, which blanks the slot once the count
 * reaches zero. cardInfo is set by the card paths and cleared when an item icon is applied, so
 * OnClick and IsCard see whether a card is currently shown.
 */
using System;
using UnityEngine;
using DG.Tweening;
using PrideRo;
using PrivetorLab.Core;

public class CommonReward : CommonListItem
{
    public OTA_UITexture ota_icon;
    public EXT_UITexture icon;
    public UILabel number;
    public UISprite numberBG;
    public UILabel name;
    public UILabel desc;
    /// <summary>
    /// Star icons in display order. Index i is lit when i is below the star count and the reward is
    /// not a super star.
    /// </summary>
    public GameObject[] starts;
    public UISprite superStar;
    /// <summary>
    /// The card currently shown, read by OnClick and IsCard. It is cleared by SetLocalItem and
    /// SetOTAItem and by the item branch of SetContentOld.
    /// </summary>
    private DeckItemVO cardInfo;
    /// <summary>
    /// Must be true for OnClick to open the card browser.
    /// </summary>
    public bool openCardProfile = false;
    public GameObject background;
    public UISprite highlight;
    public UISprite border;
    public bool forceShowNumber = false; //强制显示数字，此时不会隐藏0的情况

    /// <summary>
    /// Reward last passed to SetContentWithQuestRewardData or SetContentCustomly(object). Its count
    /// backs Number, Add, Remove and Refresh, and AsignTo copies it to another slot.
    /// </summary>
    QuestRewardNewVO BackupData;
    /// <summary>
    /// Asset pool handed to ota_icon when an OTA item icon is loaded.
    /// </summary>
    public AssetPoolId otaItemPoolId;
    /// <summary>
    /// Passed along with every OTA item icon load in SetOTAItem.
    /// </summary>
    public Action<Texture> SetTextureCallback = null;


    /// <summary>
    /// Raised by OnClick right after the showCardBrowser notification is sent.
    /// </summary>
    public event Action<DeckItemVO> OnShowCardClick;

    /// <summary>
    /// Older entry point for QuestRewardVO, whose card and extra fields are arrays. Only the first
    /// element of the first non-empty array is shown, and card is checked before extra. Background,
    /// desc and highlight are left untouched.
    /// </summary>
    public void SetContentOld(QuestRewardVO data)
    {
        if(border != null)
        {
            border.spriteName = BorderSpriteName.normal1;
        }
        foreach(var star in starts)
        {
            if(star != null)
                star.SetActive(false);
        }
        string nameStr = string.Empty;
        int count = 0;
        // The scale is read here, set to the asset's pixel size (126 for cards, 128 for items) and
        // written back after the branch.
        Vector3 scale = icon.transform.localScale;
        if (data.card != null && data.card.Length > 0)
        {
            cardInfo = data.card[0];
            ota_icon.SetLatestCardRes(data.card[0].imgID.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.CARD_126);
            // For cards the count is the array length, so three card entries show x3.
            count = data.card.Length;
            scale.x = scale.y = 126;
            // A super star hides the small stars and shows one sprite named by the star value
            // instead; star 5 gives common_icon_star_5.
            bool isSuperStar = cardInfo.isSuperStar;
            for (int i = 0; i < starts.Length; ++i)
            {
                if (starts[i] != null)
                    starts[i].SetActive(!isSuperStar && i < cardInfo.star);
            }
            if (superStar != null)
            {
                superStar.gameObject.SetActive(isSuperStar);
                if (isSuperStar)
                {
                    superStar.spriteName = "common_icon_star_" + data.card[0].star;
                }
            }
            nameStr = DataStr.getString("card.name." + cardInfo.id);
            if (border != null)
            {
                border.spriteName = BorderSpriteName.getSpriteByBorderType1(cardInfo.borderType);
            }
        }
        else if (data.extra != null && data.extra.Length > 0)
        {
            cardInfo = null;
            SetItem(data.extra[0]);
            // For items the count comes from the first extra entry's own count field.
            count = data.extra[0].count;
            scale.x = scale.y = 128;
            nameStr = data.extra[0].fix_name;
        }
        icon.transform.localScale = scale;
        // A count of 0 leaves the label empty instead of showing x0.
        number.text = count > 0 ? "x" + count.ToString() : string.Empty;
        if (name != null)
        {
            if(string.IsNullOrEmpty(nameStr))
            {
                name.gameObject.SetActive(false);
            }else
            {
                name.text = nameStr;
            }
        }
    }
    
    
    /// <summary>
    /// 当无法准确用类型，id 与数量确认 reward时使用，特指无法区分类型还是子类型时使用此接口（RO）
	/// 拆成不同接口已防止错误设置
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="id">Identifier.</param>
    /// <param name="count">Count.</param>
    /// <param name="bHasNumber">If set to <c>true</c> b has number.</param>
    /// <param name="bHasName">If set to <c>true</c> b has name.</param>
    /// <param name="bHasBackground">If set to <c>true</c> b has background.</param>
    /// <param name="bHasDesc">If set to <c>true</c> b has desc.</param>
    /// <param name="bHasLevel">If set to <c>true</c> b has level.</param>
    public void SetContentCustomly(int type, int id, int count
									, bool bHasNumber = true, bool bHasName = false, bool bHasBackground = true
									, bool bHasDesc = false, bool bHasLevel = false){
        //设置默认的无稀有度
        if(border != null){
            // Resets the border to the plain rarity-less sprite. SetCard replaces it for cards.
            border.spriteName = BorderSpriteName.normal1;
        }
        
        // A negative id means no reward, and the slot is drawn blank.
        if(id >= 0){
            QuestRewardNewVO questionRewardVo = new QuestRewardNewVO();
            switch(type){
                // Type 2 is looked up as a card by id. If the lookup returns null, nothing is
                // drawn and only the border reset above applies.
                case 2:
                    var deckItemVO  = GDSProxy.Instance.gds_GetDeckItemVO(id);
                    if(deckItemVO != null){
                        questionRewardVo.count = count;
                        questionRewardVo.card = deckItemVO;
                        // The count is copied onto the card VO too, because SetCard reads it from
                        // the VO.
                        questionRewardVo.card.count = count;
                        SetContentWithQuestRewardData(questionRewardVo, bHasNumber, bHasName, bHasBackground, bHasDesc);
                    }
                    break;
                // Any other type is wrapped as an extra item whose subtype is the id. Only this
                // path forwards bHasLevel. EquipmentData arrives here from
                // SetContentCustomly(object) with its level as the count.
                default:
                    questionRewardVo.extra = new RewardItemVO();
                    questionRewardVo.extra.count = count;
                    questionRewardVo.extra.type = type;
                    questionRewardVo.extra.subtype = id;
                    questionRewardVo.count = count;
                    SetContentWithQuestRewardData(questionRewardVo, bHasNumber, bHasName, bHasBackground, bHasDesc, bHasLevel);
                    break;
            }
        }else{
            SetContentWithQuestRewardData(null, bHasNumber, bHasName, bHasBackground, bHasDesc);
        }   
    }
    
    //无数据则显示空白奖励版面
    void SetContentWithQuestRewardData(QuestRewardNewVO data, bool bHasNumber, bool bHasName, bool bHasBackground, bool bHasDesc, bool bHasLevel = false)
    {
        // A null data argument gives the blank layout: icon hidden, name and desc cleared.
        string nameStr = string.Empty;
        string descStr = string.Empty;
        int count = 0;
        
        // Stored before drawing so that Number and Refresh work on this data. A blank slot stores
        // null.
        BackupData = data;
        
        // All stars and the super star are switched off first. Only SetCard or SetStar turn them
        // back on, so an item never keeps a previous card's stars.
        if(starts != null)
        {
            for(int i = 0; i < starts.Length; ++i)
            {
                if(starts[i] != null)
                    starts[i].SetActive(false);
            }
        }
        if(superStar != null)
            superStar.gameObject.SetActive(false);
        if(background != null)
            background.SetActive(bHasBackground);
        if(highlight != null)
            highlight.gameObject.SetActive(false);
        //设置数据
        if (data != null)
        {
            count = data.count;
            // Only one of the two icons is toggled: icon when it is assigned, otherwise ota_icon.
            if(icon != null)
            	icon.gameObject.SetActive(true);
			else if(ota_icon != null)
				ota_icon.gameObject.SetActive(true);
            // Card, extra and equip are checked in that order, and only the first non-null one is
            // drawn.
            if(data.card != null){
                SetCard(data.card);
                nameStr = DataStr.getString("card.name." + data.card.id);
                descStr = DataStr.getString("skill.desc." + data.card.skillId);
            }else if(data.extra != null){
                SetItem(data.extra);
                nameStr = data.extra.fix_name;
                descStr = data.extra.fix_desc; 
            }else if(data.equip != null){
                // fixData runs before the equipment is drawn and before its fix_name and fix_desc
                // are read.
                data.equip.fixData();
                SetEquipment(data.equip);
                nameStr = data.equip.fix_name;
                descStr = data.equip.fix_desc;
            }
        }else{
            nameStr = string.Empty;
            if(icon != null)
            	icon.gameObject.SetActive(false);
			else if(ota_icon != null)
				ota_icon.gameObject.SetActive(false);
        }
        
        if (number != null)
        {
            // The label shows either a count or a level, and bHasNumber wins when both flags are
            // set. Its background appears only when there is a positive value to show.
            number.gameObject.SetActive(bHasNumber || bHasLevel);  
            if(numberBG != null){
                numberBG.gameObject.SetActive(count > 0 && (bHasNumber || bHasLevel));
            }
            if(bHasNumber){                
                // forceShowNumber keeps x0 visible. Otherwise a zero count blanks the label.
                if(forceShowNumber)
                {
                    number.text = "x" + count.ToString();
                }
                else
                {
                    number.text = count > 0 ? "x" + count.ToString() : string.Empty;
                }
            } else if(bHasLevel){
                // Level text is the localized eq.upgrade.level string followed by the count; a
                // count of 3 gives that prefix plus 3.
                number.text = count > 0 ? DataStr.getString("eq.upgrade.level") + count.ToString() : string.Empty;
            }
        }        
        
        if (name != null)
        {
            // Name and desc text are rewritten even when hidden, so a blank slot drops stale text.
            name.gameObject.SetActive(bHasName);
            
            if(string.IsNullOrEmpty(nameStr))
            {
                name.text = string.Empty;
            }else
            {
                name.text = nameStr;
            }
        }
        
        if(desc != null){
            desc.gameObject.SetActive(bHasDesc);
            
            if(string.IsNullOrEmpty(descStr))
            {
                desc.text = string.Empty;
            }else
            {
                desc.text = descStr;
            }
        }
    }

    /// <summary>
    /// List items are drawn with the defaults: number and background on, name and desc off.
    /// </summary>
    public override void SetContent(object oData)
    {
        //默认的设置
        SetContentCustomly(oData);
    }
    

    /// <summary>
    /// Routes QuestRewardNewVO directly, and OTAItemData and EquipmentData through the
    /// type/id/count overload. Anything else, including null, gives the blank layout.
    /// </summary>
    public void SetContentCustomly(object oData, bool bHasNumber = true, bool bHasName = false
                                        , bool bHasBackground = true, bool bHasDesc = false)
    {
        //设置默认的无稀有度
        if(border != null){
            border.spriteName = BorderSpriteName.normal1;
        }
        if(numberBG != null){
            numberBG.gameObject.SetActive(false);
        }

		QuestRewardNewVO questRewardData = oData as QuestRewardNewVO;
        // When the OTA or equipment path draws, it replaces this with a newly built
        // QuestRewardNewVO rather than the object passed in.
        BackupData = questRewardData;
        if (questRewardData != null)
        {	
            SetContentWithQuestRewardData(questRewardData, bHasNumber, bHasName, bHasBackground, bHasDesc);
        }
        else
        {
            OTAItemData otaItemData = oData as OTAItemData;
            if (otaItemData != null)
            {
                otaItemData.fixData();
                SetContentCustomly(otaItemData.typeData.type, otaItemData.typeData.subtype, otaItemData.count
                                    , bHasNumber, bHasName, bHasBackground, bHasDesc);
            }
            else
            {
                EquipmentData equipData = oData as EquipmentData;
                if(equipData != null)
                {
                    // Equipment shows its level instead of a count (number off, level on). Its
                    // stars are then redrawn in equipment style, because the base drawing cleared
                    // them.
                    SetContentCustomly(equipData.type, equipData.subtype, equipData.level, false, bHasName, bHasBackground, bHasDesc, true);
                    SetStar(false, equipData.star, StarType.Equipment);
                }else{
                    //无数据则显示空白奖励版面
                    SetContentWithQuestRewardData(null, bHasNumber, bHasName, bHasBackground, bHasDesc);
                }
            }
        }
    }

    /// <summary>
    /// Lights the first starCount small stars. For a super star it hides them all and shows one
    /// sprite named by the count instead. For equipment with starCount 3, stars 0 to 2 are lit with
    /// the common_icon_star_equipment sprite.
    /// </summary>
    private void SetStar(bool bSuperStar, int starCount, StarType starType = StarType.Card)
    {
        for (int i = 0; i < starts.Length; ++i)
        {
            if (starts[i] != null)
            {
                starts[i].SetActive(!bSuperStar && i < starCount);
                if(starts[i].activeSelf){
                    var sp = starts[i].GetComponent<UISprite>();
                    if(sp != null)
                    {
                        sp.spriteName = starType == StarType.Equipment ? "common_icon_star_equipment" 
                                                : "common_icon_star_small";
                    }
                }
            }
        }
        if (superStar != null)
        {
            superStar.gameObject.SetActive(bSuperStar);
            if (bSuperStar)
            {
                superStar.spriteName = "common_icon_star_" + starCount;
            }
        }
    }
    /// <summary>
    /// 只设置卡牌 直接调用卡牌信息
	/// 拆分接口
    /// </summary>
    /// <param name="cardVO">Card vo.</param>
    public void SetCardContent(DeckItemVO cardVO){
    	SetCard(cardVO);
	}

    /// <summary>
    /// Draws a card: the OTA card image at 126x126, its stars, and a border chosen by borderType.
    /// It also records the card for OnClick. A count of 1 or less leaves the number label empty.
    /// </summary>
    private void SetCard(DeckItemVO cardVO)
    {
        cardInfo = cardVO;
        ota_icon.SetLatestCardRes(cardVO.imgID.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.CARD_126);

        bool isSuperStar = cardVO.isSuperStar;
		int starCount = cardVO.star;
		SetStar(isSuperStar, starCount, StarType.Card);

		if(number != null){
			if (cardVO.count > 1)
			{
				// This private overload writes an upper-case X before the count.
				this.SetNumberLabel(cardVO.count);
			}
			else
			{
				number.text = null;
			}
		}

        if (border != null)
        {
            border.spriteName = BorderSpriteName.getSpriteByBorderType1(cardInfo.borderType);
        }
    }
	
	//拆分卡牌去外部通道，旧接口废弃无稀有度区分
    public void SetItem(RewardBaseVO reward)
    {
		if(icon != null)
        	icon.gameObject.SetActive(reward != null);
		else if(ota_icon != null)
			ota_icon.gameObject.SetActive(reward != null);
		if (reward != null)
        {
            reward.fixData();
            if (reward.IsCard)
            {
                DeckItemVO _vo = reward.GetCardDeckItemVO();
                _vo.count = reward.count;
                SetCard(_vo);
                SetName(_vo.Name);
            }
            else
            {
                bool isOTAItem = ResourcePathConfig.IsOTAItem(reward.subtype);
                SetItemIcon(reward.fix_icon, isOTAItem);
				SetStar(false, 0);
                SetName(reward.fix_name);
            }
            // Written last, so it replaces whatever SetCard put in the label for cards; a count of
            // 2 shows x2.
            if(number != null)
                number.text = reward.count > 0 ? "x" + reward.count.ToString() : string.Empty;
        }
    }
	//拆分卡牌去外部通道，旧接口废弃无稀有度区分
    public void SetItem(CommonlyVO.BaseItemVO reward)
    {
        try
        {
            if(icon != null)
                icon.gameObject.SetActive(reward != null);
            else if(ota_icon != null)
                ota_icon.gameObject.SetActive(reward != null);
            if (reward != null)
            {
                if (reward.IsCard)
                {
                    DeckItemVO _vo = reward.GetCardDeckItemVO();
                    _vo.count = reward.count;
                    SetCard(_vo);
                    SetName(_vo.Name);
                }
                else
                {
                    ItemVO _vo = reward.GetItemVO();
                    bool isOTAItem = ResourcePathConfig.IsOTAItem(reward.subtype);
                    string icon_name = ResourcePathConfig.GetItemIcon(_vo.itemId);
                    SetItemIcon(icon_name, isOTAItem);
                    SetStar(false, 0);
                    SetName(_vo.itemName);
                }
                if(number != null)
                    number.text = reward.count > 0 ? "x" + reward.count.ToString() : string.Empty;
            }
        }
        catch (Exception _e)
        {
            ErrorHelper.ShowError(_e);        
        }
    }

    private void SetName(string _nameStr){
        if(name != null){
            name.text = _nameStr;
        }
    }

    /// <summary>
    /// When isOtaItem is true, ota_icon loads a misc resource. Otherwise icon loads a local texture
    /// path. Both paths clear cardInfo.
    /// </summary>
    private void SetItemIcon(string iconName, bool isOtaItem = true)
    {
		if(isOtaItem){
			SetOTAItem(iconName);
		}else{
			SetLocalItem(iconName);
		}
		
    }
	
	/// <summary>
	/// Items are checked before cards, and type 3 is drawn as player info. Other types, and null,
	/// leave the slot unchanged. The card here comes straight from GDSProxy, and its count is not
	/// set.
	/// </summary>
	public void SetContentByRewardsBaseVO(RewardBaseVO rewardBaseVO){
        if (rewardBaseVO != null) {
            if (rewardBaseVO.IsItem){
               SetItem(rewardBaseVO);
            }else if(rewardBaseVO.IsCard){
				SetCard(GDSProxy.Instance.GetCardDeckItemVO(rewardBaseVO.subtype));
			}else if(rewardBaseVO.type == 3){
				SetPlayerInfoItem(rewardBaseVO);
			}
        }
    }
    /// <summary>
    /// The config lookup serves only as an existence check. The raw count is shown without an x
    /// prefix, stars are cleared, and the icon is not changed.
    /// </summary>
    private void SetPlayerInfoItem(RewardBaseVO vo){
        var data = ResourcePathConfig.GetVItemConfig(vo.subtype);
        if(data == null) return;
        number.text = vo.count.ToString();
        SetStar(false, 0);
        return;
    }
    /// <summary>
    /// for EquipmentData
    /// </summary>
    /// <param name="equip"></param>
    private void SetEquipment(EquipmentData equip)
    {
        // Drawn as an item first. Its stars are then set in equipment style, since the item path
        // leaves zero stars.
        SetItem(equip);
        SetStar(false, equip.star, StarType.Equipment);
    }
    private void SetLocalItem(string iconName)
    {
        cardInfo = null;
        icon.setTexturePath(iconName);
    }
    // name 目前不处理
    private void SetOTAItem(string iconName)
    {
        cardInfo = null;
        ota_icon.SetMiscRes(iconName, false, otaItemPoolId, true, SetTextureCallback);
    }

    /// <summary>
    /// Does nothing unless a card is shown and openCardProfile is set.
    /// </summary>
    public void OnClick()
    {
        if (cardInfo != null && openCardProfile)
        {
            ApplicationFacade.Instance.SendNotification("showCardBrowser", cardInfo);
            if(OnShowCardClick != null){
                OnShowCardClick(cardInfo);
            }
        }
    }
    
    public bool IsCard(){
        return (cardInfo != null);
    }
    
    //选择状态
    public void Highlight(bool bHighlight){
        if(highlight != null){
            highlight.gameObject.SetActive(bHighlight);
        }            
    }
    
    /// <summary>
    /// Both go through Number, which redraws via Refresh. With no BackupData they do nothing.
    /// </summary>
    public void Remove(int num){
        Number -= num;
    }
    
    public void Add(int num){
        Number += num;
    }
    
    public bool IsEmpty(){
        return Number <= 0;
    }
    
    /// <summary>
    /// Count of BackupData, or 0 when there is none. With count 3, Remove(3) sets 0, and Refresh
    /// turns that into the blank layout.
    /// </summary>
    private int Number
    {
        get
        {
            if(BackupData != null)
            {
                return BackupData.count;
            }
            return 0;
        }
        set
        {
            if(BackupData == null)
            {
                return;
            }
            BackupData.count = value;
            Refresh();
        }
    }

    /// <summary>
    /// At zero or below, the slot is redrawn blank with the current visibility of number,
    /// background, name and desc kept. The red alert is then cleared and the border reset.
    /// Otherwise only a visible count label is updated, and for subscription-box extras the red
    /// alert follows param1: 0 clears it, any other value sets it. Both paths rely on a
    /// SubscriptionRewardNotifier on this object.
    /// </summary>
    public void Refresh()
    {
        if(BackupData.count <= 0)
        {
            // Visibility is read from the widgets themselves, because the flags passed at draw
            // time are not stored.
            bool bHasNumber = (number != null && number.isVisible);
            bool bHasBackground = (background != null && background.activeSelf);
            bool bHasName = (name != null && name.isVisible);
            bool bHasDesc = (desc != null && desc.isVisible);
            SetContentWithQuestRewardData(null, bHasNumber, bHasName, bHasBackground, bHasDesc);
            // The blank redraw above has set BackupData to null, so later Number reads give 0.
            GetComponent<SubscriptionRewardNotifier>().setRedAlert(false);
            if(border != null){
                border.spriteName = BorderSpriteName.normal1;
            }
        }
        else
        {
            if(number.isVisible){
                number.text = BackupData.count > 0 ? "x" + BackupData.count.ToString() : string.Empty;
            }
            
            if(BackupData != null && BackupData.extra != null && 
                   BackupData.extra.specialType == SpecialItemType.SubscriptionBox)
            {
                if(BackupData.extra.param1 == 0)

                    GetComponent<SubscriptionRewardNotifier>().setRedAlert(false);
                else
                    GetComponent<SubscriptionRewardNotifier>().setRedAlert(true);
            }
        }
    }
    
    /// <summary>
    /// The reward currently backing the slot, or null when the slot is blank.
    /// </summary>
    public QuestRewardNewVO Data{
        get
        {
            return BackupData;
        }
    }
    
    /// <summary>
    /// Draws this slot's BackupData into other through the object overload, with desc off. The
    /// reference other is not replaced.
    /// </summary>
    public void AsignTo(ref CommonReward other, bool bHasNumber = true, bool bHasName = false
                                        , bool bHasBackground = true)
    {
        other.SetContentCustomly(BackupData, bHasNumber, bHasName, bHasBackground);
    }
    /// <summary>
    /// 设置碰撞盒的可用，用于控制是否具备点击效果
    /// </summary>
    /// <param name="bActive"></param>
    public void SetCollisionActive(bool bActive){
        // Without a BoxCollider on this object the call does nothing.
        var collide = this.gameObject.GetComponent<BoxCollider>();
        if(collide != null){
            collide.enabled = bActive;
        }
    }
    private void SetNumberLabel(int _count){
        number.text = "X" + _count.ToString();
    }
    /// <summary>
    /// default(Color) is transparent black, so passing it, or nothing, keeps the label's current
    /// color.
    /// </summary>
    public void SetNumberLabel(string _text, Color _color = default(Color)){
        number.text = _text;
        if(_color != default(Color))
            number.color = _color;
    }
}
