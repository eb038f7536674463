/*
 * Drives the guild battle map screen. SetContent places both sides' buildings from the map config,
 * sizes the background and starts an overview zoom, after which the view pans onto a side and
 * settles into normal mode. Update runs a small state machine: a pan during the zoom tween, a
 * timed focusing pan, then periodic refresh requests to GvGProxy. OnDragFinished schedules a
 * re-centre when a drag leaves neither side near the screen centre, and RefreshContent applies new
 * data and restarts the refresh timer. The class also owns building-info drop-down popups, tracked
 * by name, and wraps camera capture for the fixed background.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GVGBattleGroundView : MonoBehaviour
{
	public OTA_UITexture BGImage;
	public GVGBattleGroundSide PlayerSide;
	public GVGBattleGroundSide EnemySide;
	public UIDraggablePanel DraggablePanel;
	public TweenScale TweenScale;
	public GVGBattleTopBar TopBar;

	/// <summary>
	/// Open drop-down popups keyed by name; ClearDropDownView destroys them all, and
	/// CloseDropDownView removes one.
	/// </summary>
	private Dictionary<string, DropDownItem> mDropdownViewlMap = new Dictionary<string, DropDownItem>();

	public GVGBattleFTEDialog fteDialog;
	public GVGBattleFTEDialog fteDialogInst;
	public UIPanel DropPanel;
	public GvGBuildingInfo mGvGBuildingInfoPrefab;
	private GvGBuildingData m_CurSelectBuildData;

	/// <summary>
	/// Slot index of the local player, pushed to PlayerSide on every indicator update.
	/// </summary>
	private int playerIndex = 0;

	/// <summary>
	/// Overview runs during the opening zoom, Focusing pans to one side, Normal counts toward
	/// refreshes, and FinalResult has no per-frame work.
	/// </summary>
	private enum EGvGBattleState
	{
		EGvGOverview,
		EGvGFocusing,
		EGvGNormal,
		EGvGFinalResult,
	}

	private EGvGBattleState CurrentViewState = EGvGBattleState.EGvGOverview;
	private string CurrentMapName;
	/// <summary>
	/// Seconds since the last refresh; -1 pauses counting until RefreshContent sets it back to 0.
	/// </summary>
	private float RefreshTimer = 0.0f;
	/// <summary>
	/// Refresh period in seconds taken from the data; non-positive values fall back to 120.
	/// </summary>
	private float RefreshMaxDuration = 120f;

	private Vector2 BGScaleToOrigin;
	/// <summary>
	/// Delay before auto-focusing after a drag: a positive value is counting down, and -1 means
	/// idle.
	/// </summary>
	private float FocusSideCountdownTimer = -1;

	private float TotalInstantFocusDurationInSec = 0;
	/// <summary>
	/// Normalized tween time (0 to 1) at which the scale curve's first key sits; the overview pan
	/// waits until the tween reaches it.
	/// </summary>
	private float ScaleStartFactor = 0;

	/// <summary>
	/// Divisor in the overview pan's ease-in coefficient, coef = t*t/1.38.
	/// </summary>
	private const float EnemySideFocusFactor = 1.38f;
	/// <summary>
	/// Screen-centred box a quarter of the screen per axis; a side whose centre lies inside it
	/// counts as in view.
	/// </summary>
	private static Bounds LimitAreaToScreenCenter;
	private Vector2 CurrentMovementForFocusSide = Vector2.zero;
	/// <summary>
	/// Total panel offset needed to centre the chosen side; zero means no pan is pending.
	/// </summary>
	private Vector2 DesiredPanelMovementForFocusSide = Vector2.zero;
	/// <summary>
	/// Elapsed seconds of the current pan, while CurrentMovementForFocusSide holds the offset
	/// applied so far.
	/// </summary>
	private float CurrentMovingTime = 0;
	private static float ConstLinerMovingDuration = 1.5f;

	private bool isShowIndicator = true;
	public GameObject legendNode;

	void Start()
	{
		DraggablePanel.onDragFinished = OnDragFinished;
		// The clip range matches the screen; the static limit box is sized here from the screen as
		// well.
		DraggablePanel.panel.clipRange = new Vector4(0f, 0f, UIRoot.screenWidth, UIRoot.screenHeight);
		LimitAreaToScreenCenter.center = new Vector3(0, 0, 0f);
		LimitAreaToScreenCenter.size = new Vector3(UIRoot.screenWidth / 4, UIRoot.screenHeight / 4, 1f);

		// Creates the tutorial dialog once, parented beside this view and hidden until
		// ShowFTEDialog.
		if (fteDialogInst == null && fteDialog != null)
		{
			fteDialogInst = Instantiate(fteDialog) as GVGBattleFTEDialog;
			fteDialogInst.transform.parent = gameObject.transform.parent;
			fteDialogInst.transform.localPosition = new Vector3(0f, 0f, fteDialog.transform.position.z);
			fteDialogInst.transform.localScale = Vector3.one;
			fteDialogInst.gameObject.SetActive(false);
		}
	}

	void OnDisable()
	{
		MainContainer.HideTooltip();
	}
	
	void Update()
	{
		// The countdown starts the focus pan only once the panel's momentum is zero; while the
		// panel still moves, the timer is re-armed at 0.01 so the check repeats next frame.
		if (FocusSideCountdownTimer > 0)
		{
			FocusSideCountdownTimer -= Time.deltaTime;
			if (FocusSideCountdownTimer <= 0)
			{
				if (DraggablePanel.currentMomentum == Vector3.zero)
				{
					StartFocusOneSide();
				}
				else
				{
					FocusSideCountdownTimer = 0.01f;
				}
			}
		}

		// FinalResult has no case, so nothing runs per frame once battle time ends.
		switch (CurrentViewState)
		{
		case EGvGBattleState.EGvGOverview:
			FocusDuringOverview();
			break;

		case EGvGBattleState.EGvGFocusing:
			UpdateFocusing();
			break;

		case EGvGBattleState.EGvGNormal:
			UpdateRefresh();
			break;
		}
	}

	void UpdateRefresh()
	{
		// Counting stops while RefreshTimer is negative, so DoRefresh fires once per interval
		// until RefreshContent resets the timer.
		if (RefreshTimer >= 0)
		{
			RefreshTimer += Time.deltaTime;
		}

		if (RefreshTimer > RefreshMaxDuration)
		{
			DoRefresh();
		}
	}
	private void DoRefresh()
	{
		GvGProxy proxy = (GvGProxy)ApplicationFacade.Instance.RetrieveProxy("GvGProxy");
		// The timer is set to -1 before the request so UpdateRefresh does not request again on
		// every frame.
		RefreshTimer = -1;
		proxy.GetBattleGroundData();
	}

	public void SetBuildingLifePoint(GvGBuildingData vo, int lp, bool bIsPlayerSide)
	{
		if (bIsPlayerSide)
		{
			PlayerSide.SetBuildingLifePoint(vo, lp);
		}
		else
		{
			// The enemy side passes true as the extra flag; every life-point change then refreshes
			// the indicators and sidebar.
			EnemySide.SetBuildingLifePoint(vo, lp, true);
		}
		UpdateIndicator();
	}
	public void SetBuildingPlayerNum(GvGBuildingDetail vo, bool bIsPlayerSide)
	{
		if (bIsPlayerSide)
		{
			PlayerSide.SetBuildingPlayerNum(vo);
		}
		else
		{
			EnemySide.SetBuildingPlayerNum(vo);
		}
	}

	public void RefreshContent(GvGBattleGroundVO vo)
	{
		RefreshTimer = 0;
		RefreshMaxDuration = vo.RefreshInterval;
		playerIndex = vo.playerIndex;
		if (RefreshMaxDuration <= 0)
		{
			RefreshMaxDuration = 120;
		}

		// Index 0 of GuildsBuildings is drawn as the player side and index 1 as the enemy side,
		// the same as in SetContent.
		PlayerSide.RefreshContent(vo.GuildsBuildings[0], true, Vector2.zero);
		EnemySide.RefreshContent(vo.GuildsBuildings[1], false, Vector2.zero);
		TopBar.RefreshContent(vo.TimeLeft, vo.CurLP, vo.MaxLP, vo.CurActionPoint, vo.MaxActionPoint, vo.GuildsScore, vo.CurBloodBottleNum, vo.MaxBloodBottleNum, vo.RecoverBloodBottleSpeed, vo.RecoverBloodBottle);
		UpdateIndicator();
	}

	/// <summary>
	/// Passed to TopBar as its time-up callback; entering FinalResult stops refreshes before
	/// GvGProxy is asked for the result.
	/// </summary>
	void BattleTimeFinishCallback()
	{
		CurrentViewState = EGvGBattleState.EGvGFinalResult;
		GvGProxy proxy = (GvGProxy)ApplicationFacade.Instance.RetrieveProxy("GvGProxy");
		proxy.GetGvGBattleResult(false, true);
	}

	public void ShowIndicator(bool enabled)
	{
		isShowIndicator = enabled;
		UpdateIndicator();
	}

	/// <summary>
	/// Both sides, the legend and the sidebar buttons follow isShowIndicator, and the player slot
	/// is re-applied on every call.
	/// </summary>
	public void UpdateIndicator()
	{
		EnemySide.ShowIndicator(isShowIndicator);
		PlayerSide.ShowIndicator(isShowIndicator);
		PlayerSide.SetPlayerIntoSlot(playerIndex);
		legendNode.SetActive(isShowIndicator);
		UpdateSidebar();
	}

	/// <summary>
	/// Performs full setup: clears popups, reads the map config (keeping zero offsets and grid
	/// sizes if the config is absent), places the sides, fills the top bar, plans the overview pan
	/// toward the enemy side, then sets the background, which starts the zoom.
	/// </summary>
	public void SetContent(GvGBattleGroundVO vo)
	{
		ClearDropDownView();
		RefreshMaxDuration = vo.RefreshInterval;
		if (RefreshMaxDuration <= 0)
		{
			RefreshMaxDuration = 120;
		}

		CurrentMapName = "GVG_map_1";
		playerIndex = vo.playerIndex;

		BGScaleToOrigin.x = 0.4183f;
		BGScaleToOrigin.y = 0.4183f;

		GDSProxy dsProxy = (GDSProxy)ApplicationFacade.Instance.RetrieveProxy("gds_proxy");
		Dictionary<string, GvGBattleGroundBGImageConfig> dict = dsProxy.gdsVO.GvGBGConfig;
		GvGBattleGroundBGImageConfig config = null;
		bool bfind = dict.TryGetValue(CurrentMapName, out config);
		Vector2 playerBuildingPos = Vector2.zero;
		Vector2 enemyBuildingPos = Vector2.zero;
		Vector2 playerRowCol = Vector2.zero;
		Vector2 enemyRowCol = Vector2.zero;
		if (bfind)
		{
			playerBuildingPos = new Vector2(config.PlayerXToCenter, config.PlayerYToCenter);
			enemyBuildingPos = new Vector2(config.EnemyXToCenter, config.EnemyYToCenter);
			playerRowCol = new Vector2(config.PlayerGridWidth, config.PlayerGridHeight);
			enemyRowCol = new Vector2(config.EnemyGridWidth, config.EnemyGridHeight);
		}

		PlayerSide.BuildingClickHandler += onClickedBuilding;
		EnemySide.BuildingClickHandler += onClickedBuilding;

		PlayerSide.SetContent(playerBuildingPos, playerRowCol, vo.GuildsBuildings[0], true, BGScaleToOrigin);
		EnemySide.SetContent(enemyBuildingPos, enemyRowCol, vo.GuildsBuildings[1], false, BGScaleToOrigin);
		UpdateIndicator();
		TopBar.SetContent(vo.ClassId, vo.TimeLeft, vo.CurLP, vo.MaxLP, vo.CurActionPoint, vo.MaxActionPoint, vo.GuildsLV, vo.GuildsName, vo.GuildsScore, vo.CurBloodBottleNum, vo.MaxBloodBottleNum, vo.RecoverBloodBottleSpeed, vo.RecoverBloodBottle, BattleTimeFinishCallback);

		TopBar.SetFlags(vo.crest);

		CalcFocusForOverview(false);
		SetBG(CurrentMapName);
	}

	/// <summary>
	/// Shows the toolbar button for the opposite indicator state and hides the other one.
	/// </summary>
	void UpdateSidebar()
	{
		if (isShowIndicator)
		{
			ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "showindicator");
			ApplicationFacade.Instance.SendNotification("showSideToolBarByTag", "hideindicator");
		}
		else
		{
			ApplicationFacade.Instance.SendNotification("showSideToolBarByTag", "showindicator");
			ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "hideindicator");
		}
	}
	/// <summary>
	/// Scales the background to the config size, or to the texture size with no config. The zoom
	/// starts from the local texture size divided by that full size, after the local size has been
	/// enlarged to cover the screen with its aspect ratio kept.
	/// </summary>
	void SetBG(string imageName)
	{
		Texture2D tempBG = TextureManager.Instance.GetTexture("GVG/" + imageName + "_default");
		TextureHelper.SetTexture(BGImage.texture, tempBG, false);

		GDSProxy dsProxy = (GDSProxy)ApplicationFacade.Instance.RetrieveProxy("gds_proxy");
		Dictionary<string, GvGBattleGroundBGImageConfig> dict = dsProxy.gdsVO.GvGBGConfig;
		GvGBattleGroundBGImageConfig config = null;
		bool bfind = dict.TryGetValue(imageName, out config);
		int imageWidth;
		int imageHeight;
		int localImageWidth;
		int localImageHeight;
		if (bfind)
		{
			imageWidth = config.BGWidth;
			imageHeight = config.BGHeight;
			localImageWidth = (int)config.LocalTexWidth;
			localImageHeight = (int)config.LocalTexHeight;
		}
		else
		{
			localImageWidth = tempBG.width;
			localImageHeight = tempBG.height;
			imageWidth = localImageWidth;
			imageHeight = localImageHeight;
		}

		int width = UIRoot.screenWidth;
		int height = UIRoot.screenHeight;

		// For example, with a 1280x720 screen and a 1024x768 local size, the ratios are 0.8 and
		// about 1.07; width is the smaller, so the height becomes 768*1280/1024 = 960 and the
		// width becomes 1280.
		if (localImageWidth < width || localImageHeight < height)
		{
			float widthRatio = (float)localImageWidth / width;
			float heightRatio = (float)localImageHeight / height;
			if (widthRatio < heightRatio)
			{
				localImageHeight = (int)((float)localImageHeight * width / localImageWidth);
				localImageWidth = width;
			}
			else
			{
				localImageWidth = (int)((float)localImageWidth * height / localImageHeight);
				localImageHeight = height;
			}
		}
		BGImage.transform.localScale = new Vector3(imageWidth, imageHeight, 1);
		TweenScale.from = new Vector3(1f * localImageWidth / imageWidth, 1f * localImageHeight / imageHeight, 1);
		TweenScale.ResetToBegin();
		OnOTABGFinished(BGImage.texture.mainTexture);
	}

	/// <summary>
	/// Skips the overview when no texture is set or when the tutorial server is enabled.
	/// </summary>
	void OnOTABGFinished(Texture tex)
	{
		if (tex == null)
		{
			return;
		}
		//fte hax
		if(!DServerConnection.enableFTEServer)
		{
			StartOverview();
		}
	}
	/// <summary>
	/// Centres the panel and locks dragging while the zoom tween plays; OnTweenScaleFinished turns
	/// dragging back on and starts the enemy-side focus.
	/// </summary>
	public void StartOverview()
	{
		CurrentViewState = EGvGBattleState.EGvGOverview;
		DraggablePanel.SetDragAmount(0.5f, 0.5f, false);
		DraggablePanel.enableDrag = false;
		TweenScale.enabled = true;
		TweenScale.ResetToBegin();
		TweenScale.Play(true);
	}
	void OnTweenScaleFinished()
	{
		DraggablePanel.enableDrag = true;
		StartFocusOnSide(false);
	}

	/// <summary>
	/// Hides tooltips on every frame of the pan, then switches to Normal once DoFocus reports it is
	/// done.
	/// </summary>
	private void UpdateFocusing()
	{
		MainContainer.HideTooltip();
		bool Finished = DoFocus(ConstLinerMovingDuration, ref CurrentMovingTime, DesiredPanelMovementForFocusSide, ref CurrentMovementForFocusSide);
		if (Finished)
		{
			CurrentViewState = EGvGBattleState.EGvGNormal;
		}
	}

	void OnDragFinished()
	{
		// When neither side's centre lies in the centre box, Update pans back after a 2 second
		// wait.
		bool IsChanged = CheckNeedToFocusOneSide();
		if (IsChanged)
		{
			FocusSideCountdownTimer = 2f;
		}
	}

	/// <summary>
	/// Pans alongside the zoom. It waits until the tween reaches the curve's first key, then
	/// spreads the pan over the remaining tween time with ease-in coefficient t*t/1.38, and clears
	/// the target when the pan is done.
	/// </summary>
	void FocusDuringOverview()
	{
		if (DesiredPanelMovementForFocusSide == Vector2.zero)
		{
			return;
		}
		float tweenFactor = TweenScale.tweenFactor;
		if (tweenFactor > ScaleStartFactor - 0.01f)
		{
			if (TotalInstantFocusDurationInSec <= 0)
			{
				// For example, a 2 second tween at factor 0.25 leaves 1.5 seconds; the 0.01 floor
				// keeps DoFocus's duration above zero.
				TotalInstantFocusDurationInSec = (1 - tweenFactor) * TweenScale.duration;
				if (TotalInstantFocusDurationInSec <= 0)
				{
					TotalInstantFocusDurationInSec = 0.01f;
				}
				CurrentMovingTime = 0;
				CurrentMovementForFocusSide = Vector2.zero;

			}
			float coef = CurrentMovingTime * CurrentMovingTime / EnemySideFocusFactor;
			bool Finished = DoFocus(TotalInstantFocusDurationInSec, ref CurrentMovingTime, DesiredPanelMovementForFocusSide, ref CurrentMovementForFocusSide, false, coef);
			if (Finished)
			{
				DesiredPanelMovementForFocusSide = Vector2.zero;
			}
		}
	}

	/// <summary>
	/// Stores the pan that brings the chosen side's centre to the panel parent's origin, along with
	/// the scale curve's normalized start time.
	/// </summary>
	void CalcFocusForOverview(bool bPlayerSide)
	{
		Vector2 posToViewPort;
		Vector3 SideCenter;
		if (bPlayerSide)
		{
			SideCenter = PlayerSide.GetCenterInWorld();
		}
		else
		{
			SideCenter = EnemySide.GetCenterInWorld();
		}
		posToViewPort = GetPosToScreenCenter(UICamera.mainCamera, SideCenter);
		DesiredPanelMovementForFocusSide = -posToViewPort;
		Keyframe[] keys = TweenScale.animationCurve.keys;
		if (keys != null && keys.Length > 0)
		{
			ScaleStartFactor = keys[0].time / TweenScale.duration;
		}
		else
		{
			ScaleStartFactor = 0;
		}
		CurrentMovementForFocusSide = Vector2.zero;
		CurrentMovingTime = 0;
	}

	private bool CheckNeedToFocusOneSide()
	{
		PlayerSide.BuildingsAreaInLocal.center = Vector3.zero;
		EnemySide.BuildingsAreaInLocal.center = Vector3.zero;
		Vector3 playerSideCenter = PlayerSide.GetCenterInWorld();
		playerSideCenter = GetPosToScreenCenter(UICamera.mainCamera, playerSideCenter);
		// Depth is ignored; the method returns false as soon as either side's centre lies inside
		// the centre box.
		playerSideCenter.z = 0f;
		if (LimitAreaToScreenCenter.Contains(playerSideCenter))
		{
			return false;
		}

		// continue to enemy side.
		Vector3 enemySideCenter = EnemySide.GetCenterInWorld();
		enemySideCenter = GetPosToScreenCenter(UICamera.mainCamera, enemySideCenter);
		enemySideCenter.z = 0f;
		if (LimitAreaToScreenCenter.Contains(enemySideCenter))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Picks the side whose world centre, with z dropped, is nearer the world origin.
	/// </summary>
	private void StartFocusOneSide()
	{
		Vector3 playerSideCenter = PlayerSide.GetCenterInWorld();
		Vector3 enemySideCenter = EnemySide.GetCenterInWorld();
		playerSideCenter.z = 0;
		enemySideCenter.z = 0;
		float playerSqrMag = playerSideCenter.sqrMagnitude;
		float enemySqrMag = enemySideCenter.sqrMagnitude;
		StartFocusOnSide(playerSqrMag < enemySqrMag);
	}

	/// <summary>
	/// Positions are measured in the panel parent's local space, so the negated position is the
	/// panel offset that brings that side's centre to the origin.
	/// </summary>
	private void StartFocusOnSide(bool bPlayerSide)
	{
		Vector2 posToViewPort;
		if (bPlayerSide)
		{
			Vector3 SideCenter = PlayerSide.GetCenterInWorld();
			posToViewPort = GetPosToScreenCenter(UICamera.mainCamera, SideCenter);
		}
		else
		{
			Vector3 SideCenter = EnemySide.GetCenterInWorld();
			posToViewPort = GetPosToScreenCenter(UICamera.mainCamera, SideCenter);
		}
		CurrentViewState = EGvGBattleState.EGvGFocusing;
		DesiredPanelMovementForFocusSide = -posToViewPort;
		CurrentMovingTime = 0;
		CurrentMovementForFocusSide = Vector2.zero;
	}

	/// <summary>
	/// return true when it is over
	/// </summary>
	private bool DoFocus(float maxMovementDuration, ref float crtMovingTime, Vector2 totalMovement, ref Vector2 crtMovement, bool restrict = true, float coef = 1)
	{
		// Zero total movement counts as finished. Each frame moves deltaTime/duration of the
		// total, scaled by coef; the last frame moves the remainder so the applied sum lands on
		// the target. For example, 300 over 1.5 s at 60 fps moves about 3.33 per frame.
		if (totalMovement != Vector2.zero)
		{
			crtMovingTime += Time.deltaTime;
			bool Finished = false;
			Vector2 liearMovement;
			if (crtMovingTime >= maxMovementDuration)
			{
				liearMovement = totalMovement - crtMovement;
				DraggablePanel.MoveRelative(liearMovement);
				Finished = true;
			}
			else
			{
				liearMovement = Time.deltaTime * totalMovement / maxMovementDuration;
				liearMovement *= coef;
				DraggablePanel.MoveRelative(liearMovement);
			}
			if (restrict)
			{
				DraggablePanel.RestrictWithinBounds(true);
			}

			crtMovement += liearMovement;
			return Finished;
		}
		return true;
	}

	/// <summary>
	/// The cam argument is not read; the world point is converted into the local space of the
	/// panel's parent.
	/// </summary>
	Vector3 GetPosToScreenCenter(Camera cam, Vector3 worldPos)
	{
		Transform parentCamTransform = DraggablePanel.transform.parent;
		Matrix4x4 toParentCamLocalmatrix = parentCamTransform.worldToLocalMatrix;
		Vector3 newPos = toParentCamLocalmatrix.MultiplyPoint3x4(worldPos);
		return newPos;
	}

	public void ShowDropDownView(string action, object content)
	{
		DropDownItem dropDownItem = null;
		// Only the building-info action creates a popup.
		switch (action)
		{
			case "module_gvgBattleBuildingInfo":
				dropDownItem = Instantiate(mGvGBuildingInfoPrefab) as GvGBuildingInfo;
				break;
		}
		if (!mDropdownViewlMap.ContainsKey(dropDownItem.GetName()))
		{
			mDropdownViewlMap[action] = dropDownItem;
			// Hands the popup the last clicked building before SetContent and startDrop run.
			dropDownItem.SelectedBuildingData = m_CurSelectBuildData;
			dropDownItem.gameObject.SetActive(true);
			dropDownItem.transform.parent = DropPanel.transform;
			// Each new popup sits 200 units further toward the camera per open popup; the first
			// one gets z -215.
			dropDownItem.transform.localPosition = new Vector3(0f, 0f, -15 - mDropdownViewlMap.Count * 200);
			dropDownItem.transform.localScale = Vector3.one;
			dropDownItem.popFinishHandler += new EventHandler(CloseDropDownView);
			GvGBuildingInfo item = dropDownItem as GvGBuildingInfo;
			if (item != null)
			{
				item.BattleGround = this;
			}
			dropDownItem.SetContent(content);
			dropDownItem.startDrop();
		}
	}

	//need to clear dropdown view
	public void ClearDropDownView()
	{
		// Detaches each popup before destroying it, then empties the map.
		foreach (var kvp in mDropdownViewlMap)
		{
			if (kvp.Value != null && kvp.Value.gameObject != null)
			{
				kvp.Value.gameObject.transform.parent = null;
				GameObject.DestroyObject(kvp.Value.gameObject);
			}
		}
		mDropdownViewlMap.Clear();
	}

	public void CloseDropDownView(object sender, EventArgs e)
	{
		// Popup finish handler: drops the map entry and destroys the popup.
		DropDownItem dropdown = (DropDownItem)sender;
		if (mDropdownViewlMap.ContainsKey(dropdown.GetName()))
		{
			mDropdownViewlMap.Remove(dropdown.GetName());
		}
		dropdown.gameObject.transform.parent = null;
		GameObject.DestroyObject(dropdown.gameObject);
		Debug.LogWarning("Destroy popup window!");
	}

	public DropDownItem getDropDownView(string name)
	{
		DropDownItem ret = null;
		if (mDropdownViewlMap.ContainsKey(name))
		{
			ret = mDropdownViewlMap[name];
		}
		return ret;
	}

	public void onClickedBuilding(object sender, EventArgs e)
	{
		GvGBuilding gvgBuilding = sender as GvGBuilding;
		// Records the clicked building so the next building-info popup opens with its data.
		m_CurSelectBuildData = gvgBuilding.buildingVO;
	}

	private bool IsDisplayInfoDirty
	{
		get
		{
			if (PlayerSide.IsDisplayInfoDirty)
			{
				return true;
			}

			if (EnemySide.IsDisplayInfoDirty)
			{
				return true;
			}

			return false;
		}
	}

	private void ClearDisplayInfoDirty()
	{
		PlayerSide.ClearDisplayInfoDirty();
		EnemySide.ClearDisplayInfoDirty();
	}

	public void CaptureBattleGround(System.Action finishCallback)
	{
		// Recaptures the camera only when a side reports changed display info, clearing the flags
		// and turning on the fixed background after SetTimeout(200). Otherwise it calls back at
		// once and turns the background on immediately.
		bool isDirty = IsDisplayInfoDirty;
		if (isDirty)
		{
			MainContainer.CaptureCamera(finishCallback);
			ClearDisplayInfoDirty();
			FPSDisplay.SetTimeout(200, () =>
			{
				MainContainer.SetFixedBackground(true);
			});
		}
		else
		{
			finishCallback();
			MainContainer.SetFixedBackground(true);
		}
	}

	public GameObject GetFTETarget(int index)
	{
		// Looks into the open building-info popup for a tutorial target; returns null when no such
		// popup is open.
		DropDownItem item = getDropDownView("module_gvgBattleBuildingInfo");
		if (item != null)
		{
			GvGBuildingInfo buildInfo = item as GvGBuildingInfo;
			GameObject go = buildInfo.GetFTETarget(index);
			return go;
		}
		return null;
	}

	public void ShowFTEDialog()
	{
		fteDialogInst.gameObject.SetActive(true);
	}

	public void ReleaseCapture()
	{
		// Undoes the fixed background set by CaptureBattleGround.
		MainContainer.SetFixedBackground(false);
		MainContainer.ClearFixedBackground();
	}
}
