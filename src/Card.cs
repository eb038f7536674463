/*
 * Drives a card widget. SetContent copies a DeckItemVO into the labels, border sprites, experience
 * slider, evolution beans and star icons, and passes the image load to _SetCardResource.
 * _SetCardResource picks an asset pool from mSize and calls an OTA_UITexture on the image. The
 * image-id setters set mSize before loading, because the pool and the load call depend on it.
 * mData and OnCardLoadComplete are kept so OnEnable can reload a 640x960 card and clicks can
 * report or open the card. ShowSellPrice builds its label and background the first time it runs,
 * and caches a font and atlas in statics shared by all cards.
 */
using System;
using UnityEngine;

public class Card : MonoBehaviour , IContentById
{
	public UITexture image;
	public UILabel  lb_level;
	public UILabel  lb_hp;
	public JumpingNumber AdditionalHP;
	public UILabel  lb_atk;
	public JumpingNumber AdditionalATK;
	public UILabel  lb_cost;
	public UILabel  lb_name;
	public UISlider slider_exp;
	public UILabel  lb_sellPrice;
	public UISprite sp_sellpricebg;
	public GameObject go_starlist;
	public GameObject go_beanlist;
	public bool bNoLevel = false;
	public CardBorder border;
	public EXT_UITiledSprite simpleBorder;
	public UISprite simpleBorder2;
	public UISprite superStar;
	public UILabel lb_num;
	public string mCardImgID = null;
	public string mCardID = null;
	public DeckItemVO mData = null;
	public bool enableCallBack = true;
	/// <summary>
	/// MAXID means no override. Any smaller value set through the AssetPoolId setter replaces the
	/// pool that _SetCardResource would choose from mSize.
	/// </summary>
	AssetPoolId mPoolId = AssetPoolId.MAXID;
	
	/// <summary>
	/// Kept from the last SetContent so that OnEnable can pass the same callback again when it
	/// reloads the image.
	/// </summary>
	Action<Texture> OnCardLoadComplete = null;

	/// <summary>
	/// Only 126x126, 195x293 and 640x960 map to their own asset pools. 784x164 goes through the
	/// ad-card load call. Every other size uses the default pool.
	/// </summary>
	public enum CardSizeT
	{
		SIZE_126_126,
		SIZE_195_293,
		SIZE_360_540,
		SIZE_640_960,
		SIZE_784_164,
		SIZE_NONE,
		SIZE_105_157,
	}
	public bool isGacha = false;
	public Card.CardSizeT mSize = Card.CardSizeT.SIZE_NONE;
	bool bGray = false;

	/// <summary>
	/// Static caches shared by every Card. They are filled the first time any card shows a sell
	/// price.
	/// </summary>
	static UIFont defaultFont = null;
	static UIAtlas defaultSpriteAtlas = null;
	
	bool touchToOpenCardProfile = false;
	/// <summary>
	/// Setting true attaches openCardDetail as the click handler. Setting false leaves the handler
	/// attached, but openCardDetail checks the flag again, so clicks then do nothing.
	/// </summary>
	public bool TouchToOpenCardProfile
	{
		get {
			return touchToOpenCardProfile;
		} 
		set {
			touchToOpenCardProfile = value;
			if(touchToOpenCardProfile)
			{
				UIEventListener.Get(gameObject).onClick = openCardDetail;
			}
		}
	}

	public AssetPoolId AssetPoolId
	{
		set{
			mPoolId = value;
		}
	}

	public event EventHandler<SimpleEventArgs> clickHandler;
	void openCardDetail(GameObject g)
	{
		if(TouchToOpenCardProfile && mData != null)
		{
			ApplicationFacade.Instance.SendNotification("showCardBrowser", mData);
		}
	}

	public bool IsGrayCard
	{
		set{ bGray = value;}
		get{ return bGray;}
	}
	/// <summary>
	/// Applies one alpha to every UITexture, UISprite and UILabel under this object, including
	/// widgets added at runtime such as the sell-price label. This GetComponentsInChildren overload
	/// skips inactive children.
	/// </summary>
	public void SetAlpha(float v)
	{
		UITexture[] list = gameObject.GetComponentsInChildren<UITexture>();
		for(int i = 0 ; i < list.Length ; ++i)
		{
			list[i].alpha = v;
		}
		UISprite[] spriteList = gameObject.GetComponentsInChildren<UISprite>();
		for(int i = 0 ; i < spriteList.Length ; ++i)
		{
			spriteList[i].alpha = v;
		}
		UILabel[] textList = gameObject.GetComponentsInChildren<UILabel>();
		for(int i = 0 ; i < textList.Length ; ++i)
		{
			textList[i].alpha = v;
		}
	}
	public void SetDecroator(DeckItemVO data)
	{
		SetContent(data);
	}
	
	/// <summary>
	/// Only 640x960 cards with stored data reload on re-enable. enableCallBack decides whether the
	/// last load callback fires again. The oldVO comparison and the sell price are not restored.
	/// </summary>
	void OnEnable()
	{
		if(mData != null && mSize == Card.CardSizeT.SIZE_640_960)
		{
			if(enableCallBack == true)
			{
				SetContent(mData, null, false, false, OnCardLoadComplete);
			}
			else
			{
				SetContent(mData, null, false, false, null);	
			}
		}
	}
	
	/// <summary>
	/// Null data returns before anything changes. When oldVO is given, any stat that differs from
	/// it turns green. If AdditionalHP or AdditionalATK widgets exist, their labels keep the old
	/// value and the widget shows the difference instead.
	/// </summary>
	public void SetContent(DeckItemVO data
	                     , DeckItemVO oldVO = null
	                     , bool bPreview = false
	                     , bool showSellPrice = false
	                       , Action<Texture> callback = null)
	{
		if (data == null)
			return;
		//card border
		if (simpleBorder != null) {
			simpleBorder.gameObject.SetActive(true);
			simpleBorder.spriteName = BorderSpriteName.getSpriteByBorderType2(data.borderType);
		}
		if (simpleBorder2 != null) {
			simpleBorder2.spriteName = BorderSpriteName.getSpriteByBorderType1(data.borderType);
		}
		// card id
		mData = data;
		mCardID = data.id.ToString();
		
		// A card that was never sized defaults to 195x293 before loading, so the image pool
		// matches that layout.
		if (mSize == Card.CardSizeT.SIZE_NONE) {
			mSize = Card.CardSizeT.SIZE_195_293;
		}
		// Must be stored before _SetCardResource runs, because that method reads
		// OnCardLoadComplete.
		OnCardLoadComplete = callback;
		_SetCardResource(data.imgID, data.IsFoil);
		image.pivot = UIWidget.Pivot.Center;
		image.depth = 0;
		
		PrideRo.Utils.SetLabel (lb_level, data.level);
		PrideRo.Utils.SetLabel (lb_cost, data.cost);
		
		if (oldVO != null) {
			UnityEngine.Color newColor = new UnityEngine.Color (0.2627451f, 1, 0, 1);
			if (lb_level != null)
				lb_level.color = data.level == oldVO.level ? Color.white : newColor;
			if (lb_hp != null)
				lb_hp.color = (data.HP == oldVO.HP || AdditionalHP != null) ? Color.white : newColor;
			if (lb_atk != null)
				lb_atk.color = (data.ATK == oldVO.ATK || AdditionalATK != null) ? Color.white : newColor;
			if (lb_cost != null)
				lb_cost.color = data.cost == oldVO.cost ? Color.white : newColor;
			if (AdditionalHP != null) {
				PrideRo.Utils.SetLabel (lb_hp, oldVO.HP);
				if (data.HP == oldVO.HP) {
					AdditionalHP.gameObject.SetActive (false);
				} else {
					AdditionalHP.gameObject.SetActive (true);
					// Outside preview mode the widget is shown, but its number and color are left
					// as they were set before.
					if (bPreview) {
						// Example: old HP 1200 and new HP 1350 give lb_hp reading 1200 and the
						// widget showing 150 in green.
						AdditionalHP.number = data.HP - oldVO.HP;
						AdditionalHP.lb_number.color = newColor;
					}
				}
			} else {
				PrideRo.Utils.SetLabel (lb_hp, data.HP);
			}
			if (AdditionalATK != null) {
				PrideRo.Utils.SetLabel (lb_atk, oldVO.ATK);
				if (data.ATK == oldVO.ATK) {
					AdditionalATK.gameObject.SetActive (false);
				} else {
					AdditionalATK.gameObject.SetActive (true);
					if (bPreview) {
						AdditionalATK.number = data.ATK - oldVO.ATK;
						AdditionalATK.lb_number.color = newColor;
					}
				}
			} else {
				PrideRo.Utils.SetLabel (lb_atk, data.ATK);
			}
		} else {
			PrideRo.Utils.SetLabel (lb_hp, data.HP);
			PrideRo.Utils.SetLabel (lb_atk, data.ATK);
			if (lb_level != null)
				lb_level.color = Color.white;
			if (lb_hp != null)
				lb_hp.color = Color.white;
			if (lb_atk != null)
				lb_atk.color = Color.white;
			if (lb_cost != null)
				lb_cost.color = Color.white;
			// The count label is refreshed only when no oldVO is given.
			if (lb_num != null) {
				lb_num.text = "x" + data.count;
			}
			if (AdditionalHP != null) {
				AdditionalHP.gameObject.SetActive (false);
			}
			if (AdditionalATK != null) {
				AdditionalATK.gameObject.SetActive (false);
			}
		}
		
		// Places each jump widget 10 units right of the end of its label's text. The printed width
		// is multiplied by font.size to get local units.
		int gap = 10;
		if (AdditionalHP != null && lb_hp != null) {
			float hpTextWidth = lb_hp.font.CalculatePrintedSize (lb_hp.text, false, UIFont.SymbolStyle.None).x 
				* lb_hp.font.size;
			AdditionalHP.transform.localPosition = new Vector3 (
				lb_hp.transform.localPosition.x + hpTextWidth + gap, 
				AdditionalHP.transform.localPosition.y,
				AdditionalHP.transform.localPosition.z);
		}
		
		if (AdditionalATK != null && lb_atk != null) {
			float atkTextWidth = lb_atk.font.CalculatePrintedSize (lb_atk.text, false, UIFont.SymbolStyle.None).x 
				* lb_atk.font.size;
			AdditionalATK.transform.localPosition = new Vector3 (
				lb_atk.transform.localPosition.x + atkTextWidth + gap, 
				AdditionalATK.transform.localPosition.y,
				AdditionalATK.transform.localPosition.z);
		}
		
		PrideRo.Utils.SetLabel (lb_name, DataStr.getString("card.name."+ data.id));
		
		/// try to init border background
		if (border != null) {
			border.UpdateBorder(data, mSize, bNoLevel);
		}
		if (slider_exp != null) {
			slider_exp.sliderValue = data.exp / data.EXP;
		}
		
		if (showSellPrice) {
			ShowSellPrice(data);
		}
		// The evolution beans and stars read mData, so they run after mData is set above.
		_UpdateEvo();
		UpdateStar();
	}
	
	/// <summary>
	/// Creates the price label and its background on the first call and reuses them afterwards.
	/// Every call rewrites the text and resizes the background to fit it.
	/// </summary>
	private	void ShowSellPrice(DeckItemVO data) {
		if (lb_sellPrice == null) {
			lb_sellPrice = NGUITools.AddWidget<UILabel>(gameObject);
			// set sell_price font
			if (defaultFont == null) {
				// Searches all loaded UIFont objects by name. If none is named DynamicFont,
				// defaultFont stays null and the search runs again the next time a label is
				// created.
				UIFont[] objFonts = (UIFont[])Resources.FindObjectsOfTypeAll(typeof(UIFont));
				foreach (UIFont resFont in objFonts) {
					if (resFont.name.Equals("DynamicFont")) {
						defaultFont = resFont;
						break;
					}
				}
			}
			lb_sellPrice.font = defaultFont;	
			// set sell_price color
			lb_sellPrice.color = new Color(249f / 255f, 224f / 255f, 182f / 255f);	
			// set sell_price pivot
			lb_sellPrice.pivot = UIWidget.Pivot.BottomRight;
			// set sell_price position
			lb_sellPrice.transform.localPosition = new Vector3(image.cachedTransform.localScale.x / 2f, -image.cachedTransform.localScale.x / 2f, -3f);
			// set sell_price scale
			lb_sellPrice.transform.localScale = new Vector3(38f, 38f, 1f);	
		}
		// set sell_price text
		PrideRo.Utils.SetLabel(lb_sellPrice, data.gold);	
		
		// The atlas comes from the first star sprite, inactive ones included. Without a star list
		// it comes from a parent instead.
		if (defaultSpriteAtlas == null) {
			if (go_starlist != null) {
				var sprites = go_starlist.transform.GetComponentsInChildren<UISprite>(true);
				if (sprites != null && sprites.Length > 0) defaultSpriteAtlas = sprites[0].atlas;
			} else
				defaultSpriteAtlas = NGUITools.FindInParents<UIAtlas>(gameObject);
		}
		if (sp_sellpricebg == null) {
			// The background gets its own child object carrying a UIPanel.
			GameObject parent0 = new GameObject("sellBg");
			parent0.transform.parent = transform;
			parent0.AddComponent<UIPanel>();
			parent0.transform.localScale = Vector3.one;
			parent0.transform.localPosition = Vector3.zero;
			sp_sellpricebg = NGUITools.AddWidget<UISprite>(parent0);
			sp_sellpricebg.atlas = defaultSpriteAtlas;
			sp_sellpricebg.spriteName = "common_bg";
			sp_sellpricebg.type = UISprite.Type.Sliced;
			sp_sellpricebg.pivot = UIWidget.Pivot.BottomRight;
			sp_sellpricebg.transform.localPosition = new Vector3(image.cachedTransform.localScale.x / 2f, -image.cachedTransform.localScale.x / 2f, -2f);
		}	
		
		
		
		// The background width is the label's relative width times its scale of 38, plus 3 units
		// of padding. Example: a relative width of 2.5 gives 98 units, at a fixed height of 40.
		Vector2 relaSize = lb_sellPrice.relativeSize;
		float puffwidth = 3;
		
		
		float widthLab = relaSize.x * lb_sellPrice.transform.localScale.x + puffwidth;
		sp_sellpricebg.transform.localScale = new Vector3 (widthLab, 40f, -1f);
	}
	/// <summary>
	/// Reads mData without a null check and expects at least four children under go_beanlist. Bean
	/// i is filled when i &lt; evolveLevel and hidden when i &gt;= maxEvolveLevel. Example:
	/// evolveLevel 1 and maxEvolveLevel 3 give one filled bean, two empty ones and one hidden.
	/// </summary>
	private void _UpdateEvo()
	{
		if(go_beanlist != null)
		{
			for(int i = 0 ; i < 4 ; ++i )
			{
				UISprite tmpUIsprite = go_beanlist.transform.GetChild(i).GetComponent<UISprite>();
				if(tmpUIsprite != null)
				{
					if( i < mData.evolveLevel)
					{
						tmpUIsprite.spriteName = "card_border_ev";
					}
					else
					{
						tmpUIsprite.spriteName = "card_border_ev_bg";
					}
					
					tmpUIsprite.gameObject.SetActive( (i < mData.maxEvolveLevel));
				}
			}	
		}
	}
	public void PlayDesiredEvoAnimation(int desiredLevel)
	{
		if(desiredLevel > mData.evolveLevel)
		{
		}
	}
	public void StopDesiredEvoAnimation()
	{
	}
	private void UpdateStar()
	{
		_UpdateStar ();
		_UpdateRuby ();
	}

	private	void _UpdateStar()
	{
		if (go_starlist != null) {
			for (int i = 0; i < go_starlist.transform.childCount; i++) {
				Transform star = go_starlist.transform.GetChild (i);
				// Star i shows only when data exists, the card is not a super star, and i < star.
				// Example: star 3 shows the first three children.
				star.gameObject.SetActive (! (mData == null || mData.isSuperStar || i >= mData.star ));
			}
		}
	}

	private void _UpdateRuby()
	{
		// Super-star cards hide the star row and instead show a single sprite whose name carries
		// the star count.
		bool isSuper = (mData != null && mData.isSuperStar);

		if (superStar != null) {
			superStar.gameObject.SetActive( isSuper );
			if(isSuper){
				superStar.spriteName = "common_icon_star_"+mData.star;
			}
		}
	}
	/// <summary>
	/// Image id "0" puts the placeholder texture on a new material and removes any foil effect,
	/// skipping the OTA load. Any other id gets an OTA_UITexture on the image and a
	/// resource-version lookup. The load then uses the pool chosen from mSize, unless mPoolId
	/// overrides it, along with the current gray flag and the stored callback.
	/// </summary>
	private void _SetCardResource(object imgId, bool isFoil = false)
	{
		mCardImgID = imgId.ToString ();
		if (mCardImgID == "0") {
			Shader shader = Shader.Find ("Unlit/Transparent Colored");
			image.material = new Material (shader);
			image.material.mainTexture = Resources.Load("UI/unknow") as Texture2D;
			FoilCoverEffect.DeleteFoilCoverEffect(this.transform);
			return;
		}

		OTA_UITexture cUITexture = image.GetComponent<OTA_UITexture>();
		if(cUITexture == null)
		{
			cUITexture = image.gameObject.AddComponent<OTA_UITexture>();
		}
		
		int tmpVersion = GDSProxy.Instance.GetOTAResVersion (mCardImgID, "0");
		AssetPoolId assetId = AssetPoolId.DEFAULT;
		switch(mSize)
		{
			case Card.CardSizeT.SIZE_126_126 :assetId = AssetPoolId.CARD_126;break;
			case Card.CardSizeT.SIZE_195_293 :assetId = AssetPoolId.CARD_195;break;
			case Card.CardSizeT.SIZE_640_960 :assetId = AssetPoolId.CARD_640;break;
			default:break;
		}
		if(mPoolId<AssetPoolId.MAXID)
			assetId = mPoolId;
		// The ad size uses a separate load call that takes no size or foil arguments.
		if( mSize == CardSizeT.SIZE_784_164){
			cUITexture.SetAdCardRes(mCardImgID ,  tmpVersion , assetId , IsGrayCard , OnCardLoadComplete);
		}
		else{
			cUITexture.SetCardRes(mCardImgID, mSize ,  tmpVersion , assetId , IsGrayCard , OnCardLoadComplete, isFoil, 200);
		}
	}

	/// <summary>
	/// With isCardId, the id is looked up as a card and its imgID is used. Otherwise, or when no
	/// card is found, the id itself is treated as the image id. The borders change only when a card
	/// record exists, and the image always loads at 126x126.
	/// </summary>
	public void setSmallCardId(int id , bool isCardId = true, bool isFoil = false){
		GDSProxy gProxy = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
		GDS_CardVO cardVO = gProxy.gds_GetCard (id);
		int cardImgID = 0;
		if (isCardId && cardVO != null) {
			cardImgID = cardVO.imgID;
		} else {
			cardImgID = id;
		}
		mSize = Card.CardSizeT.SIZE_126_126;

		if (simpleBorder != null) {
			if (cardVO != null) {
				simpleBorder.gameObject.SetActive (true);
				simpleBorder.spriteName = BorderSpriteName.getSpriteByBorderType2(cardVO.borderType);
			}
		}
		if (simpleBorder2 != null && cardVO != null) {
			simpleBorder2.spriteName = BorderSpriteName.getSpriteByBorderType1(cardVO.borderType);
		}
		

		_SetCardResource(cardImgID, isFoil);

	}

	/// <summary>
	/// This setter and the ones below only choose a layout size and load an image id. They leave
	/// the labels and mData untouched.
	/// </summary>
	public object CardId
	{
		set{
			mSize = Card.CardSizeT.SIZE_195_293;
			_SetCardResource (value , false);
		}
	}

	public object MiddleCardId
	{
		set {
			mSize = Card.CardSizeT.SIZE_360_540;
			_SetCardResource (value , false);
		}
	}

	public object BigCardId
	{
		set {
			mSize = Card.CardSizeT.SIZE_640_960;
			_SetCardResource (value , false);
		}
	}

	public object AdCardId{
		set {
			mSize = Card.CardSizeT.SIZE_784_164;
			_SetCardResource(value, false);
		}
	}

	/// <summary>
	/// Passes mData to handlers. mData may be null when the card was set only through an image id.
	/// </summary>
	public void OnClick()
	{
		if (clickHandler != null) {
			clickHandler(this , new SimpleEventArgs(mData));
		}
	}

	public void SetActive(bool flag)
	{
		gameObject.SetActive (flag);
	}

	/// <summary>
	/// Shows the max-level version of the card. When none exists, mData is cleared, the image is
	/// hidden and a plain border is shown. UpdateStar then hides both the stars and the super star,
	/// because mData is null.
	/// </summary>
	public void SetContent(int id)
	{
		DeckItemVO card = GDSProxy.Instance.GetMaxLevelCard( id );
		if (card == null) {
			mData = null;
			image.gameObject.SetActive(false);
			if (simpleBorder != null) {
				simpleBorder.gameObject.SetActive(true);
				simpleBorder.spriteName = "common_icon_bg_2";
				
			}
			UpdateStar();
		} else {
			image.gameObject.SetActive(true);
			SetContent(card,null,false,false,null);
		}
	}
}
