/*
 * Draws the tutorial overlay for one step at a time: a dimming backdrop, a typed hint box,
 * highlight copies of target objects, a drag hand and arrow, an optional hole mask and a currency
 * hint. SetLayout must run first because it stores the step data that AddHighLightObject,
 * SetGuideText, clickGuide and the drag coroutine read. SetLayout sizes the hint box and sends the
 * message text out as a notification, which comes back through SetGuideText to start typing it.
 * Every click from highlights, the hole mask, the currency hint, the OK button or an enabled hint
 * box goes to the single clickHandler delegate. Reset tears down highlights, tweens and coroutines
 * between steps.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FTEContextView : MonoBehaviour {
	public UITexture bg;

	/// <summary>
	/// Static flag, true from SetGuideText until Reset, so other code can tell whether a hint box
	/// is up.
	/// </summary>
	public static bool IsFTEHelpMsgShow = false;

	public GameObject guide;
	public GameObject guideTips;
	public GameObject guideNext;

	public EXT_PrintWriter guideText;

	public GameObject headObj;

	public EXT_UITexture headIcon;
	public OTA_UITexture fteRewardCardIcon;

	public GameObject contentBG;

	public TweenPosition animHand;
	
	public GameObject dragArrow;
	public EXT_UITexture arrow;
	public TweenColor dragArrowColor;
	public TweenScale dragArrowScale;
	
	/// <summary>
	/// Set once the drag coroutine has placed the hand; PlayHandAnim and EndPlayDragingAnim do
	/// nothing until then.
	/// </summary>
	bool bShowDraggingPlay = false;
	/// <summary>
	/// When true, clicking the hint box finishes the step; set by SetLayout and cleared by Reset.
	/// </summary>
	bool bEnableGuideMsgClick = false;

	/// <summary>
	/// Overlay copies made by AddHighLightObject, destroyed together in clearHighLightContents;
	/// flashTweens holds the fade tweens put on the targets themselves.
	/// </summary>
	List<FTEContentView> highLightContents = new List<FTEContentView>();
	List<TweenAlpha> flashTweens = new List<TweenAlpha>();

	FTEStepVO stepData_ = null;

	public FTEContentView highLightPrefab;

	/// <summary>
	/// Default dimmer colour, black at about 41% opacity; Reset restores it after a step that
	/// cleared it.
	/// </summary>
	Color maskColor = new Color(0,0,0,0.415f);

	public UIEventListener.VoidDelegate clickHandler;

	public UIEventListener OKButton;

	public FTEHoleMask holeMaskPrefab;
	private FTEHoleMask maskInstance;

	public FTECurrency hintCurrencyPrefab;

	public void Awake()
	{
		// Gives the backdrop its own material and a 2000 scale from a top-left pivot so the dim
		// colour spreads over the screen.
		Shader shader = Shader.Find("Unlit/Transparent Colored");
		bg.material = new Material(shader);
		bg.color = maskColor;
		Vector3 scale = new Vector3(2000, 2000, 1);
		bg.transform.localScale = scale;
		bg.pivot = UIWidget.Pivot.TopLeft;

		// Hint box clicks go through clickGuide, which chooses between finishing the typing and
		// advancing the step.
		UIEventListener.Get(guideTips).onClick = clickGuide;
	}

	/// <summary>
	/// Adds a highlighted copy of obj for the current step; stepData_ must already be set by
	/// SetLayout or the reads below fail. bClick lets a click on the copy finish the step through
	/// clickHint.
	/// </summary>
	public void AddHighLightObject(GameObject obj, bool bClick, bool bBorder = true, bool bChangeZ = true, bool bDrag = false, bool bFlash = false)
	{
		FTEContentView highLight = UnityEngine.Object.Instantiate(highLightPrefab) as FTEContentView;
		highLight.transform.parent = gameObject.transform;
		highLight.transform.localPosition = new Vector3(0, 0, -521);
		highLight.transform.localScale = new Vector3(1,1,1);
		highLight.bBorder = bBorder;
		highLight.bCanLick = bClick;
		highLight.bChangeZ = bChangeZ;
		highLight.bDrag = bDrag;
		highLight.clickHandler = clickHint;
		highLight.arrowDir = stepData_.arrowDir;
		highLight.notTrigerGame = stepData_.notTrigerGame;

		// An empty highlightSprite falls back to the fte_highLight sprite.
		if (string.IsNullOrEmpty(stepData_.highlightSprite)) {
			highLight.setContent(obj, stepData_.expandHintRect, stepData_.offsetHintRect, "fte_highLight");
		} else {
			highLight.setContent(obj, stepData_.expandHintRect, stepData_.offsetHintRect, stepData_.highlightSprite);
		}
		highLightContents.Add(highLight);

		// Turning the target off and on again re-runs its OnDisable and OnEnable handlers after
		// the copy is set up.
		obj.SetActive(false);
		obj.SetActive(true);

		if (bFlash) {
			// An existing TweenAlpha is reused as it is; a new one fades alpha from 1 to 0 over
			// 0.5 s and back. Tracking it lets clearHighLightContents rewind it to its start.
			TweenAlpha tweenAlpha = obj.GetComponent(typeof(TweenAlpha)) as TweenAlpha;
			if (tweenAlpha == null) {
				tweenAlpha = obj.AddComponent(typeof(TweenAlpha)) as TweenAlpha;
				tweenAlpha.duration = 0.5f;
				tweenAlpha.from = 1;
				tweenAlpha.to = 0;
				tweenAlpha.style = UITweener.Style.PingPong;
			}
			tweenAlpha.Play(true);
			flashTweens.Add(tweenAlpha);
		}

		// Only steps flagged IsDraging get the drag animation, even when bDrag is passed.
		if (bDrag && stepData_.IsDraging) {
			// fix dragging no work for button -----
			UIClicker clicker = obj.GetComponent(typeof(UIClicker)) as UIClicker;
			// Turning off single and double click keeps the clicker from treating the press of a
			// drag as a click.
			if (clicker) {
				clicker.bSingleClick = false;
				clicker.bDoubleClick = false;
			}

			UIPanel p = obj.GetComponent(typeof(UIPanel)) as UIPanel;
			if (p == null) {
				obj.AddComponent<UIPanel>();
			}
			// Hand and arrow appear after the step's dragAnimDelay seconds; StopAllCoroutines in
			// Reset cancels a pending run.
			StartCoroutine(PlayDragingAnim(obj, stepData_.dragAnimDelay));
		}

		MainContainer.DisableTouch(false);
	}

	/// <summary>
	/// Returns the overlay to its empty state before the next step: no highlights, hint box, hand
	/// or arrow, and the dimmer back on with its default colour.
	/// </summary>
	public void Reset()
	{
		clearHighLightContents();
		guide.gameObject.SetActive(false);
		bEnableGuideMsgClick = false;
		bShowDraggingPlay = false;
		
		bg.gameObject.SetActive(true);
		
		animHand.gameObject.SetActive(false);
		animHand.enabled = false;
		
		dragArrow.SetActive(false);
		dragArrowColor.enabled = false;
		
		StopAllCoroutines();
		
		bg.color = maskColor;

		IsFTEHelpMsgShow = false;
	}

	public void clearHighLightContents()
	{
		// Destroys the overlay copies but only rewinds and disables the flash tweens, since those
		// sit on the targets rather than on copies.
		foreach(FTEContentView content in highLightContents) {
			UnityEngine.Object.DestroyObject(content.gameObject);
		}
		highLightContents.Clear();
		foreach(TweenAlpha tween in flashTweens) {
			if (tween != null) {
				tween.ResetToBegin();
				tween.enabled = false;
			}
		}
		flashTweens.Clear();
	}

	/// <summary>
	/// Shows the typed text and, for drag steps, the next marker; reads stepData_, so SetLayout
	/// must have run.
	/// </summary>
	public void SetGuideText(string desc)
	{
		this.guideText.SetText(desc);
		this.guide.gameObject.SetActive(true);
		IsFTEHelpMsgShow = true;
		guideNext.SetActive(stepData_.IsDraging);
	}

	/// <summary>
	/// Stores the step and sizes the hint box. Width is 580 with a head icon or reward card, else
	/// 460; height is 220, or 280 with a reward card or supplementary lines, and textBgScale
	/// overrides both. E.g. a reward card step without supplements gets 580 by 280 and the OK
	/// button, while its collider is 460 by 234 because only hintHead picks the wider one.
	/// </summary>
	public void SetLayout(FTEStepVO step)
	{
		this.stepData_ = step;
		// Clicking the box advances when forced, or when the step names no hint object by name or
		// tag and has no drag, since nothing else would finish it.
		if (step.forceClickMsg || (string.IsNullOrEmpty(step.hintObject) && string.IsNullOrEmpty(step.hintObjectTag) && !step.IsDraging)) bEnableGuideMsgClick = true;
		if (step.clearMaskColor) bg.color = Color.clear;

		// Hidden by default; only the reward card branch shows it.
		OKButton.gameObject.SetActive(false);

		if (!string.IsNullOrEmpty(step.hintMsg)) {
			// tipsPos gives the box offset from screen centre; without it the box sits at (-80,
			// -80).
			if (step.tipsPos != null) {
				guideTips.GetComponent<ScreenAdapter>().layout = Adapter_Layout.Center;
				guideTips.GetComponent<ScreenAdapter>().adp_offset.x = step.tipsPos[0];
				guideTips.GetComponent<ScreenAdapter>().adp_offset.y = step.tipsPos[1];
				guideTips.GetComponent<ScreenAdapter>().ReAjust();
			} else {
				guideTips.GetComponent<ScreenAdapter>().layout = Adapter_Layout.Center;
				guideTips.GetComponent<ScreenAdapter>().adp_offset.x = -80;
				guideTips.GetComponent<ScreenAdapter>().adp_offset.y = -80;
				guideTips.GetComponent<ScreenAdapter>().ReAjust();
			}

			string msg = DataStr.getString(step.hintMsg);
			Vector3 scale = Vector3.zero;

			if(step.hintHead) {
				headObj.SetActive(true);
				scale = contentBG.transform.localScale;
				scale.x = 580;
				scale.y = 220;

				fteRewardCardIcon.gameObject.SetActive(false);
				headIcon.gameObject.SetActive(true);
				headIcon.setTexturePath("FTE/head_" + FTEProxy.factionID.ToString(), false);
			} else if(!string.IsNullOrEmpty(step.fteRewardCardID)) {
				scale = contentBG.transform.localScale;
				scale.x = 580;

				fteRewardCardIcon.gameObject.SetActive(true);
				headObj.SetActive(false);
				fteRewardCardIcon.SetLatestCardRes(step.fteRewardCardID, Card.CardSizeT.SIZE_126_126, AssetPoolId.DEFAULT, false, null, false);

				OKButton.gameObject.SetActive(true);
				OKButton.onClick = OnOKButtonClicked;

				scale.y = 280;
			} else {
				fteRewardCardIcon.gameObject.SetActive(false);
				headObj.SetActive(false);
				scale = contentBG.transform.localScale;
				scale.x = 460;
				scale.y = 220;
			}

			if (step.hintMsgSupplement != null && step.hintMsgSupplement.Length > 0) {
				scale.y = 280;
				for (int i = 0; i < step.hintMsgSupplement.Length; i++) {
					msg += ("\n" + DataStr.getString(step.hintMsgSupplement[i]));
				}
			}

			if (step.textBgScale != null) {
				scale.x = step.textBgScale[0];
				scale.y = step.textBgScale[1];
			}

			contentBG.transform.localScale = scale;
			// The text reaches SetGuideText through the mediator, which then sends
			// fte_hint_msg_showed.
			ApplicationFacade.Instance.SendNotification("fte_add_hint_msg", msg);

			// A collider twice the screen size makes any tap count as a tap on the hint box.
			if (step.tipCliderFullScreen) {
				guideTips.GetComponent<BoxCollider>().size = new Vector3(UIRoot.screenWidth * 2, UIRoot.screenHeight * 2, 0);
			} else if(step.hintHead) {
				guideTips.GetComponent<BoxCollider>().size = new Vector3(580, 234, 0);
			} else {
				guideTips.GetComponent<BoxCollider>().size = new Vector3(460, 234, 0);
			}
		}

		if (step.hintcurrency != null && step.hintcurrency.Length > 0) {
			ShowCurrencyHint();
		}
	}

	private void OnOKButtonClicked(GameObject go) {
		clickHandler(go);
		OKButton.GetComponent<UIImageButton>().OnPress(true);
	}

	private void OnClick() {
	}

	/// <summary>
	/// clickHint, clickHoleMask and clickCurrency all forward to clickHandler, which the mediator
	/// sets to FinishStep.
	/// </summary>
	private void clickHint(GameObject obj) {
		clickHandler(obj);
	}
	
	private void clickHoleMask(GameObject obj) {
		clickHandler(obj);
	}
	
	private void clickCurrency(GameObject obj) {
		clickHandler(obj);
	}
	
	/// <summary>
	/// While text is still typing, the click completes it; with firstClickFinish that click is used
	/// up and the flag cleared, so the next one goes on. A click on finished text of a drag step
	/// hides the box. Either way the step advances only when bEnableGuideMsgClick is set.
	/// </summary>
	private void clickGuide(GameObject obj) {
		if (!this.guideText.IsFinished()) {
			this.guideText.Finish();

			if (stepData_.firstClickFinish) {
				stepData_.firstClickFinish = false;
				return;
			}
		} else if (stepData_.IsDraging) {
			guide.gameObject.SetActive(false);
		}

		if (bEnableGuideMsgClick) {
			clickHandler(obj);
		}
	}

	/// <summary>
	/// Sets the hand tween to move from the target's centre, shifted by fromDeltPos, to that point
	/// plus dragDeltPos, and places the arrow at the start; dragDeltPos and arrowScale must be set
	/// on drag steps.
	/// </summary>
	private IEnumerator PlayDragingAnim(GameObject obj, float delay) {
		yield return new WaitForSeconds(delay);
		
		Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform, obj.transform);

		Vector3 fromPos = bound.center;
		fromPos.z = -510;

		if (stepData_.fromDeltPos != null) {
			fromPos.x += stepData_.fromDeltPos[0];
			fromPos.y += stepData_.fromDeltPos[1];
		}

		animHand.from = fromPos;
		Vector3 toPos = fromPos;
		toPos.x += stepData_.dragDeltPos[0];
		toPos.y += stepData_.dragDeltPos[1];
		animHand.to = toPos;
		
		Vector3 moveDir = toPos - fromPos;
		dragArrow.SetActive(true);
		arrow.setTexturePath("FTE/fte_arrow", false);
		fromPos.z = -505;

		// Vector3.Angle is unsigned, 0 to 180, so it is negated for downward moves. E.g.
		// dragDeltPos (0, -100) gives 90, then -90: the arrow turns to -90 and the hand to 0; a
		// move right, (100, 0), gives arrow 0 and hand -90.
		float angle = Vector3.Angle(Vector3.right, moveDir);

		if (moveDir.y < 0) {
			angle = angle * (-1);
			animHand.transform.localEulerAngles = new Vector3(0, 0, angle + 90);
		} else {
			animHand.transform.localEulerAngles = new Vector3(0, 0, angle - 90);
		}

		dragArrow.transform.localPosition = fromPos;
		dragArrow.transform.localEulerAngles = new Vector3(0, 0, angle);

		bShowDraggingPlay = true;
		dragArrowColor.ResetToBegin();
		dragArrowScale.ResetToBegin();

		dragArrowScale.to = new Vector3(stepData_.arrowScale[0], stepData_.arrowScale[1], 1);
		dragArrowScale.Play(true);
	}

	private void PlayHandAnim() {
		if (bShowDraggingPlay) {
			animHand.gameObject.SetActive(true);
			animHand.ResetToBegin();
			animHand.Play(true);
		}
	}

	/// <summary>
	/// Hides the hand and restarts it through PlayHandAnim 0.5 s later, leaving a pause between
	/// loops.
	/// </summary>
	private void EndPlayDragingAnim() {
		if (bShowDraggingPlay) {
			animHand.gameObject.SetActive(false);
			Invoke("PlayHandAnim", 0.5f);
		}
	}
	

	/// <summary>
	/// Replaces the dimmer with a hole mask open at v4. clickHandler must be set before Initial,
	/// which subscribes it only when it is non-null.
	/// </summary>
	public void ShowHoleMask(Vector4 v4)
	{
		bg.gameObject.SetActive(false);
		FTEHoleMask holeMask = UnityEngine.Object.Instantiate(holeMaskPrefab) as FTEHoleMask;
		holeMask.clickHandler = clickHoleMask;
		holeMask.Initial(256);
		holeMask.transform.localPosition = new Vector3(0, 0, -520);
		holeMask.DigASquareHole(v4);
		
		// Kept so ShowComponent can close it.
		maskInstance = holeMask;
	}

	/// <summary>
	/// Builds the currency panel from stepData_.hintcurrency under this view at z -510; its clicks
	/// finish the step via clickCurrency.
	/// </summary>
	public void ShowCurrencyHint()
	{
		FTECurrency currency = UnityEngine.Object.Instantiate(hintCurrencyPrefab) as FTECurrency;
		currency.clickHandler = clickCurrency;
		currency.ShowCurrencyIntro(stepData_.hintcurrency);
		currency.transform.parent = gameObject.transform;
		currency.transform.localScale = Vector3.one;
		currency.transform.localPosition = new Vector3(0,0,-510);

		PrideRo.Utils.SetLabel(currency.titleLabel, DataStr.getString(stepData_.currencytitle));
	}
	
	/// <summary>
	/// Showing or hiding the overlay also closes any hole mask made by ShowHoleMask.
	/// </summary>
	public void ShowComponent(bool show)
	{
		gameObject.SetActive(show);
		if (maskInstance != null)
			maskInstance.close();
	}
}
