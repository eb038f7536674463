/*
 * Displays one building from a GvGBuildingData record, either on the battle map or as a plain UI
 * picture, choosing its body texture from life points and fog state. The texture loads
 * asynchronously, and OTAIconLoaded then resizes the image, the background and a BoxCollider to
 * match. SetContent, SetContentInNoGround and RefreshContent share CurImageState, isInFog and the
 * battleground and side flags, which later calls read; SetIndicator and OnClick use buildingVO, so
 * content must be set first. PlayDamage starts a shake, then smoke, timed frame by frame in
 * Update, which finally resets the visuals, runs the caller's callback and sends a result
 * notification.
 */
using System;
using UnityEngine;

public class GvGBuilding : MonoBehaviour
{
    /// <summary>
    /// Texture names for the fog and zero-life-point states; GetBodyImageName returns the same
    /// names, so the collision lookup in OTAIconLoaded matches the texture that was requested.
    /// </summary>
    private const string HIDDEN_BUILDING_NAME = "GVG_building_hidden";
    private const string DESTROYED_BUILDING_NAME = "GVG_building_destroyed";

    public OTA_UITexture OTABodyImage;
    public OTA_UITexture OTABodyBgImage;

    public UITexture DefaultBodyImage;
    public GameObject MoveMask;
    public GameObject SourceMask;
    public GameObject TargetMask;
    public GameObject MoveMaskBG;

    public GameObject DefensePlayersInfo; //DefenseSlots
    public UILabel DefensePlayersNum; //DefenseSlots
    public UISlider LifePointBar;
    public EXT_UITiledSprite LifePointBarFG;

    public GameObject Effects;

    public GameObject BodyContext;

    public GvGBuildingData buildingVO;
    /// <summary>
    /// When false, the life bar and slot panel are hidden, no background tint is applied, and
    /// OnClick only raises clickHandler.
    /// </summary>
    private bool bIsInBattleGround = false;
    private bool bIsPlayerSide = false;
    
    public iTween shockAnim;
    public Color shockColor;
    public GameObject smokeEffect;
    public float shockTime;
    public float smokeTime;
    public float shockRange;
    public GameObject damageMask;
    /// <summary>
    /// Seconds elapsed in the current damage animation; any value above zero counts as playing (see
    /// IsPlayingDamage), so ResetDamage ends the animation by setting it to 0.
    /// </summary>
    private float curDamageTime;
    private GVGBattleInfoVO battleInfo;
    private bool isShocking = false;
    private bool isInFog = false;
    /// <summary>
    /// Invoked once from Update when the damage animation passes smokeTime, after the visuals are
    /// reset.
    /// </summary>
    private Action onDamageFinished;

    public GameObject indicatorNode;
    public UILabel indicatorName;
    public UILabel indicatorATK;
    public UILabel indicatorDefense;
    public GameObject indicatorPlayer;
    public OTA_UITexture indicatorLevel;


    public event EventHandler clickHandler;
    /// <summary>
    /// SetContent overwrites this only when it receives a non-zero scale; otherwise the previous
    /// value is kept.
    /// </summary>
    Vector2 Scale = Vector2.one;
    /// <summary>
    /// Keeps the indicator and player marker hidden until a caller turns them on with ShowIndicator
    /// or SetHasPlayer.
    /// </summary>
    private void Awake()
    {
        ShowIndicator(false);
        SetHasPlayer(false);
    }

	private void Start ()
    {
	
	}

    /// <summary>
    /// EIS_Uninit never matches a requested state, so after SetContent resets to it the next
    /// SetBodyImage always reloads. EIS_Building has no case in SetBodyImage, so requesting it
    /// loads nothing.
    /// </summary>
    enum EImageState
    {
        EIS_Uninit = 0,
        EIS_Normal,
        EIS_Damaged,
        EIS_Destroyed,
        EIS_Building,
        EIS_Hidden,
        EIS_UI,

    }

    EImageState CurImageState = EImageState.EIS_Uninit;

    enum ECaptureInfoChangedFlag
    {
        ECIF_Image = 0,
        ECIF_SlotsInfo,
    }

    /// <summary>
    /// Bitmask where flag n sets bit n, e.g. ECIF_SlotsInfo (1) sets the value 2; the "&amp; 31"
    /// keeps the shift within an int's 32 bits. It is cleared only when a caller invokes
    /// ClearDisplayInfoDirty.
    /// </summary>
    int DisplayInfoDirtyFlag = 0;
    void SetDisplayInfoDirty( ECaptureInfoChangedFlag flag)
    {
        DisplayInfoDirtyFlag |= (1 <<( (int)flag & 31));
    }
    public void ClearDisplayInfoDirty()
    {
        DisplayInfoDirtyFlag = 0;
    }
    public bool IsDisplayInfoDirty
    {
        get { return DisplayInfoDirtyFlag != 0; }
    }
    /// <summary>
    /// With no data this returns hidden. LifePoint 0 gives destroyed; 40 of 100 gives damaged; 100
    /// of 100 gives normal. A LifePointMax of 0 gives damaged for any non-zero LifePoint.
    /// </summary>
    EImageState DetectImageState()
    {
        if( buildingVO == null )
        {
            return EImageState.EIS_Hidden;
        }

        GvGBuildingData img = buildingVO;
        if( img == null )
        {
            Debug.LogError("Battle ground building doesn't have data!");
        }
        if( img.LifePoint == 0 )
        {
            return EImageState.EIS_Destroyed;
        }
        else if ( img.LifePoint < img.LifePointMax
            || img.LifePointMax == 0)   //If max == 0 its not valid for capturing context, have no defend attacker info.
        {
            return EImageState.EIS_Damaged;
        }
        else
        {
            return EImageState.EIS_Normal;
        }
    }

    /// <summary>
    /// Shows the building as a UI picture outside the battleground: no tinted background, life bar
    /// or slot panel, and the noShadow texture. With null data, only the background is hidden and
    /// the layers are reset, and the current body image stays.
    /// </summary>
    public void SetContentInNoGround( GvGBuildingData vo)
    {
        CurImageState = EImageState.EIS_Uninit;
        buildingVO = vo;
        bIsInBattleGround = false;
        bIsPlayerSide = true;
        OTABodyBgImage.gameObject.SetActive( false );
        if( vo != null )
        {
            DefensePlayersInfo.SetActive( false);
            LifePointBar.gameObject.SetActive(false);
            SetBodyImage(EImageState.EIS_UI);
        }

        SetCaptureEnable(false);
    }

    /// <summary>
    /// Only the false case acts: it moves this object and its direct children, not deeper
    /// descendants, to the Default layer. Passing true leaves every layer as it was.
    /// </summary>
    void SetCaptureEnable( bool canBeCapture )
    {
        int defaultLayerIndex = LayerMask.NameToLayer("Default");
        if( !canBeCapture )
        {
            int childCnt = this.transform.childCount;
            for( int i = 0; i < childCnt; ++i)
            {
                Transform childTr = this.transform.GetChild(i);
                if( childTr != null )
                {
                    childTr.gameObject.layer = defaultLayerIndex;
                }
            }
            this.gameObject.layer = defaultLayerIndex;
        }

    }
    /// <summary>
    /// Fog overrides the argument, so while isInFog is set the indicator stays hidden even if
    /// enable is true.
    /// </summary>
    public void ShowIndicator(bool enable = true)
    {
        indicatorNode.gameObject.SetActive(!isInFog && enable);
    }

    /// <summary>
    /// Slot text is "count/max" when max is at least 0, else just the count, e.g. 3 and 5 give
    /// "3/5", while 3 and -1 give "3". If the building type isn't found, no label changes.
    /// </summary>
    public void SetIndicator()
    {
        GDS_GvGBuildingType t = GDSProxy.Instance.GetGvGBuildingType(buildingVO.type);
        if (t != null)
        {
            indicatorName.text = DataStr.getString(t.name);
            indicatorATK.text = buildingVO.attackSlotCount + (buildingVO.attackSlotMax >= 0 ? "/" + buildingVO.attackSlotMax : string.Empty);
            indicatorDefense.text = buildingVO.defendSlotCount + (buildingVO.defendSlotMax >= 0 ? "/" + buildingVO.defendSlotMax : string.Empty);
            indicatorLevel.SetMiscRes("gvgBuildingSkillLevel_" + buildingVO.level, false, AssetPoolId.GVG_BUILDING_SKILL, true, null);
        }
    }

    public void SetHasPlayer(bool enable)
    {
        indicatorPlayer.gameObject.SetActive(enable);
    }

    /// <summary>
    /// With data, this passes the life point (battleground only) and fog state to DoSetContent;
    /// defenderNum stays -1, so slot info is not touched, and the indicator is refreshed. Without
    /// data, the bars are hidden and the body shows hidden in fog or otherwise whatever
    /// DetectImageState returns, which for null data is also hidden.
    /// </summary>
    public void SetContent(GvGBuildingData vo, bool bIsPlayerSide, Vector2 scale, bool bIsInBattleGround= false, bool bToBeCaptured = true, bool bInFog = false)
    {
        buildingVO = vo;
        CurImageState = EImageState.EIS_Uninit;
        this.bIsInBattleGround = bIsInBattleGround;
        this.bIsPlayerSide = bIsPlayerSide;
        if (scale != Vector2.zero)
        {
            Scale = scale;
        }
        isInFog = bInFog;
        SetCaptureEnable(bToBeCaptured);

        if ( vo != null )
        {
            int newLifePoint = -1;
            int defenderNum = -1;
            if (bIsInBattleGround)
            {
                GvGBuildingData img = vo;
                if (vo != null)
                {
                    newLifePoint = img.LifePoint;
                }
            }

            // Fog is encoded as 1 or -1 rather than 0, because DoSetContent treats 0 as "don't
            // call SetInFog", and in the battleground that call is what picks the body image.
            DoSetContent(bInFog ? 1 : -1, newLifePoint, defenderNum);

            SetIndicator();
        }
        else
        {
            if( bIsInBattleGround )
            {
                // Marks slot info dirty only when the defender panel was visible before being
                // hidden, so callers polling IsDisplayInfoDirty notice the change.
                bool bShowDefencer = DefensePlayersInfo.gameObject.activeInHierarchy;
                if( bShowDefencer )
                {
                    SetDisplayInfoDirty(ECaptureInfoChangedFlag.ECIF_SlotsInfo);
                }
            }
            DefensePlayersInfo.SetActive(false);
            LifePointBar.gameObject.SetActive(false);
            if ( bInFog )
            {
                SetBodyImage(EImageState.EIS_Hidden);
            }
            else
            {
                EImageState enu = DetectImageState();
                SetBodyImage(enu);
            }
        }
    }
    /// <summary>
    /// InFog is 1 for fog, -1 for clear, or 0 to skip SetInFog; lp and crtDefencerNum use -1 to
    /// mean "leave unchanged". In the battleground, the body image changes only through SetInFog,
    /// so RefreshContent with InFog 0 keeps the current texture while still retinting the
    /// background for the building's side.
    /// </summary>
    void DoSetContent(int InFog = 0, int lp = -1, int crtDefencerNum = -1)
    {
        isInFog = (InFog == 1);
        if (bIsInBattleGround)
        {
            if (lp != -1)
            {
                SetLifePoint(lp);
            }

            if (crtDefencerNum != -1)
            {
                SetSlotsInfo(crtDefencerNum);
            }

            if (InFog != 0)
            {
                SetInFog(InFog > 0);
            }
            OTABodyBgImage.gameObject.SetActive(true);
            if (bIsPlayerSide == false)
            {
                OTABodyBgImage.SetMiscRes("gvgEnemyBuildingColor", false, AssetPoolId.GVG_BUILDING, true, null);
            }
            else
            {
                OTABodyBgImage.SetMiscRes("gvgFriendBuildingColor", false, AssetPoolId.GVG_BUILDING, true, null);
            }
        }
        else
        {
            DefensePlayersInfo.SetActive(false);
            LifePointBar.gameObject.SetActive(false);
            EImageState enu = DetectImageState();
            SetBodyImage(enu);
            OTABodyBgImage.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Runs when SetMiscRes finishes loading the body texture. The image is scaled to the texture's
    /// pixel size times 0.5, or 1 in the UI state, e.g. 300x200 becomes 150x100. The background's
    /// 409x214 base becomes 204.5x107 at that factor. The collider is added if missing and sized
    /// from the collision data for the current state's image.
    /// </summary>
    void OTAIconLoaded(Texture tex)
    {
        if (OTABodyImage != null)
        {
            
            Vector3 scale = OTABodyImage.transform.localScale;
            float aa = 0.5f;
            if (CurImageState == EImageState.EIS_UI)
            {
                aa = 1;
            }
            scale.x = tex.width * aa;
            scale.y = tex.height * aa;
            OTABodyImage.transform.localScale = scale;

            OTABodyBgImage.transform.localScale = new Vector3(409 * aa, 214 * aa, 1f);

            BoxCollider bc = this.gameObject.GetComponent<BoxCollider>();
            if( bc == null )
            {
                bc = this.gameObject.AddComponent<BoxCollider>();
            }

            string modelName = GetBodyImageName(CurImageState);
            Vector4 v = GDSProxy.Instance.GetGvGBuildingCollision(modelName)*aa;
            // The collider's depth is offset by the building index (index 3 gives -0.3), so
            // overlapping buildings' colliders never share a plane. The collision vector's w is
            // used as width and z as height.
            bc.center = new Vector3(v.x, v.y, buildingVO != null ? -buildingVO.index * 0.1f : 0f);
            bc.size = new Vector3(v.w, v.z, 1);
        }
    }

    public void StopMove()
    {
        SourceMask.SetActive(false);
        TargetMask.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the move overlay while clearing both highlights; StartMove then picks which
    /// highlight to show.
    /// </summary>
    public void EnableMove( bool enable )
    {
        MoveMask.SetActive(enable);
        SourceMask.SetActive(false);
        TargetMask.SetActive(false);
    }

    /// <summary>
    /// One size is shared by the source, target and background masks, so the three always match.
    /// </summary>
    public void SetMaskSize( float x, float y)
    {
        SourceMask.transform.localScale = new Vector3(x, y, 1);
        TargetMask.transform.localScale = SourceMask.transform.localScale;
        MoveMaskBG.transform.localScale = SourceMask.transform.localScale;
    }

    public void StartMove(bool moveThisBuilding)
    {
        MoveMask.SetActive(true);
        SourceMask.SetActive(moveThisBuilding);
        TargetMask.SetActive(!moveThisBuilding);
    }

    /// <summary>
    /// Clears damage state and battleInfo, so a re-enabled building never resumes an animation or
    /// sends a stale result from Update.
    /// </summary>
    void OnEnable()
    {
        ResetDamage();
        MoveMask.SetActive(false);
        battleInfo = null;
    }

    void OnDisable()
    {
        ResetDamage();
    }

    void ResetDamage()
    {
        curDamageTime = 0;
        isShocking = false;
        iTween.Stop(OTABodyImage.gameObject);
        smokeEffect.SetActive(false);
        damageMask.SetActive(false);
        if (OTABodyImage.texture != null)
            OTABodyImage.texture.color = Color.white;
    }

    /// <summary>
    /// With null info, this only stores null and the callback; Update needs a non-null battleInfo,
    /// so the callback is not invoked later. Otherwise the timeline runs, e.g. shockTime 0.5 and
    /// smokeTime 2: shake and tint until 0.5s, smoke until 2s, then reset. Touch is disabled for
    /// the shake only.
    /// </summary>
    public void PlayDamage(GVGBattleInfoVO info, Action finishCallback)
    {
        battleInfo = info;
        onDamageFinished = finishCallback;
        if (info != null)
        {
         	curDamageTime = 0.001f;   //Working around for the IsPlayingDamage to avoid iterating use the real time.
            isShocking = true;
            iTween.ShakePosition(OTABodyImage.gameObject, iTween.Hash("x", shockRange, "time", shockTime));
            MainContainer.DisableTouchForAWhile(shockTime);
            smokeEffect.SetActive(false);
            if (OTABodyImage.texture != null)
                OTABodyImage.texture.color = shockColor;
            damageMask.SetActive(true);
        }
    }

    /// <summary>
    /// Switches from the shake to the smoke phase; the isShocking guard makes Update's repeated
    /// calls act only once per animation.
    /// </summary>
    void OnCompleteShake()
    {
        if (IsPlayingDamage() && isShocking)
        {
            smokeEffect.SetActive(true);
            if (OTABodyImage.texture != null)
                OTABodyImage.texture.color = Color.white;
            isShocking = false;
        }
    }

    /// <summary>
    /// Phases are checked from the end first. If smokeTime is not greater than shockTime, the smoke
    /// phase never shows. ResetDamage runs before the callback, so IsPlayingDamage is already false
    /// inside it, and the notification goes out after the callback.
    /// </summary>
    void Update()
    {
        if (IsPlayingDamage() && battleInfo != null)
        {
            curDamageTime += Time.deltaTime;
            if (curDamageTime > smokeTime)
            {
                ResetDamage();
                if (onDamageFinished != null)
                    onDamageFinished();
                ApplicationFacade.Instance.SendNotification("module_gvg_attack_building_result", battleInfo);
            }
            else if (curDamageTime > shockTime)
            {
                OnCompleteShake();
            }
        }
    }

    public bool IsPlayingDamage()
    {
        return curDamageTime > 0;
    }

    /// <summary>
    /// clickHandler is raised on every click. In the battleground, a hidden building shows a
    /// tooltip; otherwise the proxy is asked for this building's info by index and side, and enemy
    /// buildings also play a sound.
    /// </summary>
    public void OnClick()
    {
        if (clickHandler != null)
        {
            clickHandler(this, EventArgs.Empty);
        }
        if (bIsInBattleGround)
        {
            if (CurImageState == EImageState.EIS_Hidden )
            {
                string tipMsg = DataStr.getString("gvg.battle.text.hiddenBuilding");
                MainContainer.ShowTooltip(tipMsg, this.gameObject.transform,Vector3.zero );
            }
            else
            {
                GvGProxy gp = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
                gp.GetBattleBuildingInfo( buildingVO.index, IsPlayerSide);
                if (!IsPlayerSide)
                {
                    SoundHelper.PlaySFX("SFX/GvG/Attack/Enemy", 1);
                }
            }
        }
    }

    /// <summary>
    /// The image is marked dirty whenever the state differs, even if the reload is skipped. The
    /// reload is skipped only when a material exists, the state is unchanged and no forced reset is
    /// asked for. The normal state uses modelsName[level + 1] (level 2 gives index 3), and damaged
    /// uses index 0. The UI case leaves tureName empty, so Align is not called for it.
    /// </summary>
    void SetBodyImage(EImageState state, bool bResetForcely = false)
    {
        if( state != CurImageState)
        {
            SetDisplayInfoDirty(ECaptureInfoChangedFlag.ECIF_Image);
        }

        Material curTexture = OTABodyImage.GetComponent<UITexture>().material;
        if (curTexture != null && state == CurImageState && !bResetForcely)
            return;
        CurImageState = state;

        string tureName = string.Empty;
        switch (state)
        {
            case EImageState.EIS_Hidden:
                {
                    tureName = HIDDEN_BUILDING_NAME;
                    OTABodyImage.SetMiscRes(HIDDEN_BUILDING_NAME, false, AssetPoolId.GVG_BUILDING, true, OTAIconLoaded);
                    if (DefaultBodyImage.gameObject != DefaultBodyImage.gameObject)
                        DefaultBodyImage.gameObject.SetActive(false);
                    break;
                }

            case EImageState.EIS_Normal:
                {
                    GDS_GvGBuildingType type = GDSProxy.Instance.GetGvGBuildingType((int)buildingVO.type);
                    tureName = type.modelsName[buildingVO.level+1];
                    OTABodyImage.SetMiscRes(tureName, false, AssetPoolId.GVG_BUILDING, true, OTAIconLoaded);
                    if (DefaultBodyImage.gameObject != DefaultBodyImage.gameObject)
                        DefaultBodyImage.gameObject.SetActive(false);
                    break;
                }
            case EImageState.EIS_Damaged:
                {
                    GDS_GvGBuildingType type = GDSProxy.Instance.GetGvGBuildingType((int)buildingVO.type);
                    tureName = type.modelsName[0];
                    OTABodyImage.SetMiscRes(tureName, false, AssetPoolId.GVG_BUILDING, true, OTAIconLoaded);
                    if (DefaultBodyImage.gameObject != DefaultBodyImage.gameObject)
                        DefaultBodyImage.gameObject.SetActive(false);
                    break;
                }
            case EImageState.EIS_Destroyed:
                {
                    tureName = DESTROYED_BUILDING_NAME;
                    OTABodyImage.SetMiscRes(DESTROYED_BUILDING_NAME, false, AssetPoolId.GVG_BUILDING, true, OTAIconLoaded);
                    if (DefaultBodyImage.gameObject != DefaultBodyImage.gameObject)
                        DefaultBodyImage.gameObject.SetActive(false);
                    break;
                }
            case EImageState.EIS_UI:
                {
                    OTABodyImage.SetMiscRes("GVG_building_noShadow_" + buildingVO.type, false, AssetPoolId.GVG_BUILDING, true, OTAIconLoaded);
                    if (DefaultBodyImage.gameObject != DefaultBodyImage.gameObject)
                        DefaultBodyImage.gameObject.SetActive(false);
                    break;
                }
        }
        if (!string.IsNullOrEmpty(tureName))
            Align(tureName);
    }

    /// <summary>
    /// Gives the same names SetBodyImage loads, so OTAIconLoaded can look up collision data. It
    /// also names the UI texture, and states without a case give an empty string.
    /// </summary>
    string GetBodyImageName(EImageState state)
    {
        string tureName = string.Empty;
        switch (state)
        {
            case EImageState.EIS_Hidden:
                {
                    tureName = HIDDEN_BUILDING_NAME;
                    break;
                }

            case EImageState.EIS_Normal:
                {
                    GDS_GvGBuildingType type = GDSProxy.Instance.GetGvGBuildingType((int)buildingVO.type);
                    tureName = type.modelsName[buildingVO.level + 1];
                    break;
                }
            case EImageState.EIS_Damaged:
                {
                    GDS_GvGBuildingType type = GDSProxy.Instance.GetGvGBuildingType((int)buildingVO.type);
                    tureName = type.modelsName[0];
                    break;
                }
            case EImageState.EIS_UI:
                {
                    tureName = "GVG_building_noShadow_" + buildingVO.type;
                    break;
                }
            case EImageState.EIS_Destroyed:
                {
                    tureName = DESTROYED_BUILDING_NAME;
                    break;
                }

        }
        return tureName;
    }

    /// <summary>
    /// Offsets BodyContext by the image's centre-to-base vector times 0.4183, e.g. (100, -50)
    /// becomes (41.83, -20.915), at depth -0.1.
    /// </summary>
    private void Align(string imageName)
    {
        float scale = 0.4183f;
        Vector2 v = GDSProxy.Instance.GetGvGBuildingImageCenterToBaseCenter(imageName);
        BodyContext.gameObject.transform.localPosition = new Vector3(v.x * scale, v.y * scale, -0.1f);
    }

    /// <summary>
    /// Public entry to DoSetContent; the defaults leave life points, slots and the fog image
    /// unchanged.
    /// </summary>
    public void RefreshContent(int inFog = 0, int newLifePoint = -1, int defenderNum = -1 )
    {
        DoSetContent(inFog, newLifePoint, defenderNum);
    }

    /// <summary>
    /// The clamped value is written back into buildingVO, so later DetectImageState calls see it;
    /// -20 is stored as 0. The bar shows the ratio, e.g. 30 of 120 gives 0.25, or 0 when the max is
    /// 0. Only the player's side is recoloured green. Outside the battleground, the bar is hidden
    /// and the data is untouched.
    /// </summary>
    public void SetLifePoint(int newLifePoint )
    {
        if( bIsInBattleGround )
        {
            GvGBuildingData img = buildingVO;
            if (newLifePoint < 0)
            {
                newLifePoint = 0;
            }

            img.LifePoint = newLifePoint;
            if (img.LifePointMax == 0)
            {
                LifePointBar.sliderValue = 0;
            }
            else
            {
                LifePointBar.sliderValue = (newLifePoint * 1.0f) / img.LifePointMax;
            }

            if (bIsPlayerSide)
            {
                LifePointBarFG.color = Color.green;
            }
        }
        else
        {
            LifePointBar.gameObject.SetActive(false);
        }
            
    }

    /// <summary>
    /// Counts players whose lifePoint is above zero, e.g. 5, 0 and -1 give 1; an empty array gives
    /// 0.
    /// </summary>
    public static int GetAvailablePlayer(GvGPlayerInfoVO[] players)
    {
        int nPlayerCnt = 0;
        foreach (GvGPlayerInfoVO player in players)
        {
            if (player.lifePoint > 0)
                ++nPlayerCnt;
        }

        return nPlayerCnt;
    }

    /// <summary>
    /// In the battleground this updates the count text; in both branches the panel is left hidden.
    /// </summary>
    public void SetSlotsInfo(int newDefenceNum)
    {
        DefensePlayersInfo.SetActive(false);
        if( bIsInBattleGround )
        {
            DefensePlayersNum.text = newDefenceNum.ToString();
        }
        else
        {
            DefensePlayersInfo.SetActive(false);
        }

    }

    /// <summary>
    /// Entering fog shows the hidden image and hides the life bar. Leaving it restores the image
    /// from the data and shows the bar. The defender panel is hidden either way.
    /// </summary>
    public void SetInFog(bool bInFog)
    {
        isInFog = bInFog;
        if( bInFog)
        {
            SetBodyImage(EImageState.EIS_Hidden);
            LifePointBar.gameObject.SetActive(false);
            DefensePlayersInfo.SetActive(false);
        }
        else
        {
            EImageState enu = DetectImageState();
            SetBodyImage(enu);
            LifePointBar.gameObject.SetActive(true);
            DefensePlayersInfo.SetActive(false);
        }
    }

    public bool IsPlayerSide
    {
        get { return bIsPlayerSide; }
    }
}
