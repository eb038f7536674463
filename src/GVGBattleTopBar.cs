/*
 * Draws the battleground header: the player's leader card, deck rank and class icon, the LP and
 * action point bars, each guild's level, name, score and crest, the battle timer and the blood
 * bottle recovery. Either SetContent overload sets the parts that don't change and stores the
 * time-up callback, then calls RefreshContent for the changing values. SetLP, TakeDamage, SetScore
 * and SetCurrentActionPoint update single parts. The timer ends in FinishTimerCallBack, which
 * calls the stored callback unless FinishBattle came first. OnClickLPProgress offers a health pack
 * through a confirmation dialog.
 */
using System;
using UnityEngine;
using PrideRo;

public class GVGBattleTopBar : MonoBehaviour
{
    public Card leader;
    public UILabel deckRank;
    public UILabel  actionValue;
	public UILabel  lpValue;
    public OTA_UITexture classIcon;

    public UISlider lpProgress;
    public UISlider actionPointProgress;
    
    public UILabel[] guildLevel;
    public UILabel[] guildName;
    public UILabel[] guildScore;

	public GuildCrest crestPrefab;
	public GuildCrest[] crest;
    public GameObject[] crestNode;

	public TimerLabel battleRemainTimeTip;

	public TimeRecoverLabel bloodBottleTip;

	/// <summary>
	/// This is invoked when the battle timer ends. The VO overload of SetContent stores null here.
	/// </summary>
	System.Action TimeFinishCB;
	bool battleFinished = false;
	
	/// <summary>
	/// SetLP keeps this clamped between 0 and _maxLp.
	/// </summary>
	float _curLp = 0;
	float _maxLp = 0;

	/// <summary>
	/// This is zero until RefreshContent sets it, and SetCurrentActionPoint shows "-/-" while it is
	/// zero.
	/// </summary>
	float MaxActionPoint = 0;
	
	public float MaxLP
	{
		get{ return _maxLp; }
	}
	
	public void SetLP(float curLp, float maxLp)
	{
		// For example, curLp 80 with maxLp 75 clamps to 75, giving a full bar and "75/75", and -5
		// clamps to 0.
		_curLp = Mathf.Clamp( curLp, 0f, maxLp );
		
		_maxLp = maxLp;
		
		lpProgress.sliderValue = _curLp / maxLp;
		lpValue.text = _curLp.ToString() + "/" + maxLp.ToString();
	}
	
	public void TakeDamage( float damage )
	{
		// Damage is taken from the stored LP and the stored maximum is reused. For example, 50
		// minus 20 sets 30.
		SetLP( _curLp - damage, _maxLp );
	}
	
	public void SetScore(int friendScore, int enemyScore)
	{
		guildScore[0].text = friendScore.ToString();
		guildScore[1].text = enemyScore.ToString();
	}
	
	public void SetCurrentActionPoint( int crtAP )
	{
		if( MaxActionPoint == 0){
			actionPointProgress.sliderValue = 0;
			actionValue.text = "-/-";
		}else{
			// The int is divided by the float field, so this is float division. For example, 3 of
			// 10 gives 0.3.
			actionPointProgress.sliderValue = crtAP / MaxActionPoint;
			actionValue.text = crtAP.ToString() + "/" + MaxActionPoint.ToString();
		}
	}

	public void RefreshContent( 
		float remainTime, 
		float curLp, 
		float maxLp,
		float curActionPoint,
		float maxActionPoint,
		int[] guildScores,
		int curBloodBottleNum,
		int maxBloodBottleNum,
		int recoverBloodBottleSpeed,
		int recoverBloodBottle )
	{
		SetLP( curLp, maxLp ); 
		
		MaxActionPoint = maxActionPoint;
		
		actionPointProgress.sliderValue = curActionPoint / maxActionPoint;
		// The bar's foreground object is hidden again on every refresh.
		actionPointProgress.foreground.gameObject.SetActive(false);
		
		actionValue.text = curActionPoint.ToString() + "/" + maxActionPoint.ToString();
		
		
		// The number of labels drives the loop. Labels without a matching score are blanked, and
		// extra scores are ignored.
		for( int i=0; i<guildScore.Length; i++ )
		{
			if( i < guildScores.Length )
				guildScore[i].text = guildScores[i].ToString();
			else
				guildScore[i].text = string.Empty;
		}
		
		battleRemainTimeTip.Init( remainTime, FinishTimerCallBack );
		RefreshHospitalBloodBottle(curBloodBottleNum,maxBloodBottleNum,recoverBloodBottleSpeed,recoverBloodBottle);
	}

	public void RefreshHospitalBloodBottle(int curBloodBottleNum,int maxBloodBottleNum,int recoverBloodBottleSpeed,int recoverBloodBottle)
	{
		bloodBottleTip.Init( curBloodBottleNum,maxBloodBottleNum,recoverBloodBottleSpeed,recoverBloodBottle);
		// With a positive maximum, the button is shown and the sprite is white. Otherwise the
		// button is hidden, the value is reset and set to 0 of 10, and the sprite turns gray.
		if(maxBloodBottleNum > 0 )
		{
			bloodBottleTip.button.gameObject.SetActive(true);
			bloodBottleTip.blood_spr.color = Color.white;
			bloodBottleTip.Init( curBloodBottleNum,maxBloodBottleNum,recoverBloodBottleSpeed,recoverBloodBottle);
		}
		else
		{
			bloodBottleTip.button.gameObject.SetActive(false);
			bloodBottleTip.resetValue();
			bloodBottleTip.SetCurValue(0, 10);
			bloodBottleTip.blood_spr.color = Color.gray;
		}
	}

    public void SetClass(int classId)
    {
        // The old material is cleared before the new class sprite is loaded.
        classIcon.texture.material = null;
		classIcon.SetMiscRes(ClassesMediator.GetSmallClassSpriteName(classId), 
    		true, 
			AssetPoolId.GVG_OTHERS, 
			true, 
			null);
	}

	public void RefreshFlags(){
		foreach(GuildCrest c in crest)
		{
			if(c != null)
				c.Refresh();
		}
	}

	public void SetFlags( CrestSetting[] setting ){
		if(setting == null)
		    return;
		// Slot i is created on first use under crestNode[i]. Settings beyond the crest array are
		// ignored.
		for(int i = 0; i < setting.Length; i++){
			if(i < crest.Length){
				if(crest[i] == null){
					crest[i] = Instantiate(crestPrefab) as GuildCrest;
					crest[i].transform.parent = crestNode[i].transform;
					crest[i].transform.localScale = new Vector3(1f , 1f, 1f);
					crest[i].transform.localPosition = new Vector3(0f , 0f, 0f);
				}
				crest[i].SetContent(setting[i]);
			}
		}
	}
	
    public void SetContent(int classId, 
        float remainTime, 
        float curLp, 
        float maxLp,
        float curActionPoint,
        float maxActionPoint,
        int[] guildLV,
        string[] guildNames,
        int[] guildScores,
		int curBloodBottleNum,
		int maxBloodBottleNum,
		int recoverBloodBottleSpeed,
		int recoverBloodBottle,
		System.Action timeFinishCB)
    {
		// This is reset so that a new battle's timer can fire the callback again after
		// FinishBattle.
		battleFinished = false;
		
		PlayerInfo myInfo = PlayerInfoProxy.GetPlayerInfo();
		leader.SetContent(myInfo.leaderCard, null);
		deckRank.text = DeckRankUtil.GetDeckRank(myInfo.deckRank.ToLower());

		SetClass(classId);
		
		for(int i=0; i<guildLevel.Length; i++)
        {
            if( i < guildLV.Length )
                guildLevel[i].text = guildLV[i].ToString();
		    else
		        guildLevel[i].text = string.Empty;
	    }
		for(int i=0; i<guildName.Length; i++)
        {
            if( i < guildNames.Length )
                guildName[i].text = guildNames[i].ToString();
		    else
		        guildName[i].text = string.Empty;
		}

		// The callback is stored before RefreshContent starts the timer with FinishTimerCallBack.
		TimeFinishCB = timeFinishCB;
		
		RefreshContent(remainTime,curLp,maxLp,curActionPoint,maxActionPoint,guildScores,
			curBloodBottleNum,maxBloodBottleNum,recoverBloodBottleSpeed,recoverBloodBottle);
    }

    public void SetContent(GVGBattleTopBarVO data)
    {		
		// A null VO is ignored. remainTime is cast to float, and no time-up callback is passed.
		if(data == null)
			return;

		SetContent( 
			data.classId, 
	        (float)data.remainTime, 
	        data.curLp, 
	        data.maxLp,
	        data.curActionPoint,
	        data.maxActionPoint,
	        data.guildLevel,
	        data.guildName,
	        data.guildScore,
			data.curBloodBottleNum,
			data.maxBloodBottleNum,
			data.recoverBloodBottleSpeed,
			data.recoverBloodBottle,
			null);
    }

	void FinishTimerCallBack()
	{
		// The timer text is always cleared. The callback is skipped when FinishBattle has already
		// been called.
		if( battleRemainTimeTip != null )
		{
			battleRemainTimeTip.timerLabel.text = string.Empty;
		}
		
		if(TimeFinishCB != null && !battleFinished)
		{
			TimeFinishCB();
		}
	}

	public void FinishBattle()
	{
		battleFinished = true;
	}

    /// <summary>
    /// Builds sample values: levels 5 and 6, scores 300 and 600, and LP 50 of 75.
    /// </summary>
    GVGBattleTopBarVO Test()
    {
        GVGBattleTopBarVO data = new GVGBattleTopBarVO();
        data.classId = 1;
        data.curLp = 50;
        data.maxLp = 75;
        data.curActionPoint = 3;
        data.maxActionPoint = 10;

        data.guildLevel = new int[2];
        for (int i = 0; i < data.guildLevel.Length; i++)
        {
            data.guildLevel[i] = i + 5;
        }
        
        data.guildName = new string[2];
        for (int i = 0; i < data.guildName.Length; i++)
        {
            data.guildName[i] = "player name" + (i + 5);
        }

        data.guildScore = new int[2];
        for (int i = 0; i < data.guildScore.Length; i++)
        {
            data.guildScore[i] = (i + 1) * 300;
        }

        data.remainTime = 10;
		
		data.curBloodBottleNum = 20;
		data.maxBloodBottleNum = 60;
		data.recoverBloodBottleSpeed = 60;
		data.recoverBloodBottle = 15;

        return data;
    }

	public void OnClickLPProgress(GameObject go)
	{
		// The limit defaults to 200 when the proxy has no battleground data. At or above the limit
		// only an OK message is shown. Below it, an OK/Cancel dialog calls UseHealthPack on OK, so
		// with a limit of 200 an LP of 150 gets the offer.
		int healthpackLimit = 200;
		
		GvGProxy gvgProxy =  ApplicationFacade.Instance.RetrieveProxy(GvGProxy.NAME) as GvGProxy;
		GvGBattleGroundVO battleGroundVO = gvgProxy.BattleGroundVO;
		
		if(battleGroundVO != null)
		{
			healthpackLimit = battleGroundVO.heathPackLimit;
		}

		if(_curLp >= healthpackLimit)
		{
			ConfirmationVO confirmMsg = new ConfirmationVO(DataStr.getString("gvg.usePotion.text.info", healthpackLimit), "", ConfirmationVO.Type.OK, null, false);

			ApplicationFacade.Instance.SendNotification( "showConfirmation", confirmMsg );
		}
		else
		{
			ConfirmationVO confirmMsg = new ConfirmationVO(DataStr.getString("gvg.usePotion.text.info", healthpackLimit), "", ConfirmationVO.Type.OKCANCEL, delegate(bool yes)
						                                               {
																	if(yes)
																	{
																		gvgProxy.UseHealthPack();
																	}
																},false);
																
			ApplicationFacade.Instance.SendNotification( "showConfirmation", confirmMsg );
		}
	}
	
}
