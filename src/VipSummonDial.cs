/*
 * Drives a VIP summon wheel. ShowIn places up to twelve reward items in a circle, turns the dial
 * back to zero and shows the tap prompt. A click starts a roll and raises OnRollEvent; the result
 * that later arrives through SetContent records the card and the target slot and ends the fast
 * spin. The roll coroutine spins for at least three seconds and until the result arrives, giving
 * up after ten. It then eases the dial onto the target slot, masks the other slots, fades the dial
 * and reveals the card. CanReturnBack blocks retry and return while a roll is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs the wheel's reward list with the retry state; ShowIn reads both.
/// </summary>
public class VipSummonDialVO
{
	public VIPGachaPackVO gachaItemsVo;
	public GachaRetryVO retryInfo;
}

public class VipSummonDial : MonoBehaviour
{
	/// <summary>
	/// Twelve slots spaced 30 degrees apart fill a full circle; reward items beyond this count are
	/// not placed.
	/// </summary>
	private const int MAX_ITEMS = 12;

	public event System.Action onClick;
	public event System.EventHandler OnRollEvent;

	public OTA_UITexture textureBG;
	public UIImageButton RetryBtn;
	public UISprite retrySprite;
	public UIImageButton ReturnBtn;
	public GameObject vipRetryPanel;
	public UILabel vipRetryCount;
	public UITexture DialTexture;

	public UIPanel ItemsRoot;
	public GameObject ItemsPrefab;
	public Animator cardAnimator;

	public Card cardPrefab;
	public Card card;
	public GameObject cardHolder;

	public GameObject SparkEffect;
	public UIPanel TapGoPanel;
	public TweenAlpha TapGoTweenAlpha;

	private List<GameObject> ItemList;
	/// <summary>
	/// Seconds. FastRoll keeps spinning for MinRollTime even when the result arrives early, and
	/// stops at MaxRollTime even when it never arrives.
	/// </summary>
	private readonly float MinRollTime = 3;
	private readonly float MaxRollTime = 10;
	/// <summary>
	/// Half of the dial texture's local x scale, set in Awake; CreateRewardItems places the items
	/// at 80% of this distance.
	/// </summary>
	private float Radius;
	/// <summary>
	/// Set when a roll starts and cleared by SetContent or TimeOut; FastRoll keeps spinning while
	/// it is true.
	/// </summary>
	private bool isRolling;

	/// <summary>
	/// Stops a second click from starting another roll; only ResetToBegin clears it.
	/// </summary>
	private bool animaStarted;

	private VIPGachaResultVO resultVO;

	/// <summary>
	/// Slot of the dropped item. RollToTarget stops the dial on this slot and setMask highlights
	/// it.
	/// </summary>
	private int targetIndex;

	/// <summary>
	/// False from the start of a roll until showCard finishes. OnRetry, OnReturn and
	/// restartCardGlowLoop do nothing while it is false.
	/// </summary>
	private bool CanReturnBack;

	private QuestRewardNewVO[] items;


	void Start ()
	{
		UIEventListener.Get (RetryBtn.gameObject).onClick = OnRetry;
		UIEventListener.Get (ReturnBtn.gameObject).onClick = OnReturn;
		card.TouchToOpenCardProfile = false;
		// Tapping the revealed card hides it, unmasks the items and clears animaStarted, which
		// allows a new roll.
		card.clickHandler += (object sender, SimpleEventArgs args) => {
			ResetToBegin ();
		};
	}


	void Awake ()
	{
		// The card is created in Awake, which Unity runs before Start, so the card exists before
		// Start attaches its handlers.
		card = Instantiate (cardPrefab) as Card;
		card.transform.parent = cardHolder.transform;
		card.transform.localPosition = new Vector3 (0, 0, -10);
		card.transform.localScale = Vector3.one;
		Radius = DialTexture.gameObject.transform.localScale.x / 2;
	}

	void OnEnable ()
	{
		SetTextrues ();
	}

	private void OnClick ()
	{
		// A click starts a roll only when no roll is in progress. OnRollEvent lets the mediator
		// request the summon, and the result comes back through SetContent.
		if (!animaStarted) {
			CanReturnBack = false;
			isRolling = true;
			ShowTapToGo (false);
			StartCoroutine (StartToRoll ());
			SoundHelper.PlaySFX ("SFX/VIP/Wheel/Start");
			if (OnRollEvent != null) {
				OnRollEvent (this, null);
			}
		}
	}

	public void restartCardGlowLoop ()
	{
		if (CanReturnBack) {
			cardAnimator.Play ("Card_GlowLoop");
		}
	}

	/// <summary>
	/// Afterwards resultVO is null and CanReturnBack is true, so Return works but Retry does
	/// nothing until a result arrives. The dial is set back to 0 degrees with the items upright.
	/// </summary>
	public void ShowIn (VipSummonDialVO vo)
	{
		CreateRewardItems (vo.gachaItemsVo.items);
		CanReturnBack = true;
		resultVO = null;
		rotateTheDial (0, true);
		ShowTapToGo (true);
		ResetToBegin ();
		UpdateRetryStat (vo.retryInfo);

	}

	public void SetContent (System.Object content)
	{
		// The direct cast throws if the body is some other non-null type. The code reads the first
		// entry of drop.cardList and of item.
		resultVO = (VIPGachaResultVO)content;
		card.SetContent (resultVO.drop.cardList [0], null);
		ShowCard (false);
		UpdateRetryStat (resultVO.retryInfo);
		// Picks the slot whose item matches the drop by subtype, or slot 0 when nothing matches.
		targetIndex = FindDropItemIndex (resultVO.item [0]);
		// Clearing isRolling lets FastRoll finish once MinRollTime has passed.
		isRolling = false;
	}

	private void UpdateRetryStat (GachaRetryVO vo)
	{
		// Retry is enabled only when the server allows it and the player still has VIP time left.
		// Otherwise the count shows 0 and the button is greyed out.
		if (vo.gachaCanRetry) {
			vipRetryCount.text = string.Format (DataStr.getString ("vip.gacha.text.times"), vo.gachaRetryCount);
			if (PlayerInfoProxy.GetPlayerInfo ().VIPLeftSecs > 0) {
				RetryBtn.isEnabled = true;
				retrySprite.color = Color.white;
			} else {
				vipRetryCount.text = string.Format (DataStr.getString ("vip.gacha.text.times"), 0);
				RetryBtn.isEnabled = false;
				retrySprite.color = Color.gray;
			}

		} else {
			vipRetryCount.text = string.Format (DataStr.getString ("vip.gacha.text.times"), 0);
			RetryBtn.isEnabled = false;
			retrySprite.color = Color.gray;
		}
	}

	//run animation
	private IEnumerator StartToRoll ()
	{
		animaStarted = true;
		yield return new WaitForSeconds (0.3f);
		SoundHelper.PlaySFX ("SFX/VIP/Wheel/Spin");
		SparkEffect.gameObject.SetActive (true);
		yield return StartCoroutine (FastRoll ());
		yield return StartCoroutine (RollToTarget (targetIndex));
		yield return StartCoroutine (showCard ());
	}

	private IEnumerator FastRoll ()
	{

		float angle = GetCurAngle ();
		float speed = 10;
		float timer = 0;
		bool rollItem = true;

		// Example: if the result arrives after 1 s, the spin still runs until the timer reaches 3
		// s. With no result, TimeOut ends the loop after 10 s and the roll targets slot 0.
		while (isRolling || timer < MinRollTime) {
			angle += speed;
			// The angle grows by 10 per frame, and the items are counter-rotated only when the
			// angle is a multiple of 3. Starting from 0, that happens at 30, 60, 90 and so on,
			// which is every third frame.
			rollItem = angle % 3 == 0;
			rotateTheDial (angle, rollItem);
			timer += Time.deltaTime;
			if (timer > MaxRollTime) {
				TimeOut ();
				break;
			}
			yield return null;
		}
	}

	private IEnumerator RollToTarget (int target)
	{
		// Slot i sits i×30 degrees from the top (see CreateRewardItems), so turning the root by
		// that angle brings the slot to the top. One extra full turn is added: slot 2 gives 60 +
		// 360 = 420.
		float targetAngle = GetTagetAngle (target);//angle to rotate item
		float startAngle = GetCurAngle ();
		targetAngle += 360;
		float deltaTime = Time.deltaTime;
		float tagetThreshold = targetAngle - 3;
		// Each frame, the Lerp with a fixed factor covers the same fraction of the remaining
		// distance, so the dial slows as it closes in. Once it is within 3 degrees, the final call
		// snaps it onto the target.
		while (startAngle < tagetThreshold) {
			startAngle = Mathf.Lerp (startAngle, targetAngle, deltaTime);
			rotateTheDial (startAngle, true);
			yield return null;
		}
		rotateTheDial (targetAngle, true);
	}

	private void setMask (bool flag)
	{
		// True highlights the target slot and masks every other slot. False restores the dial's
		// alpha and clears the highlight and mask on all items.
		if (flag) {

			for (int i=0; i<ItemList.Count; i++) {
				GameObject item = ItemList [i];
				VipGachaItem gatyaItem = item.GetComponent<VipGachaItem> ();
				if (i == targetIndex) {
					gatyaItem.showAnimation (true);
				} else {
					gatyaItem.SetMask (true);
				}
			}
		} else {
			// Undoes the fade in showCard, which leaves the dial alpha at 0.51.
			DialTexture.alpha=1;
			for (int i=0; i<ItemList.Count; i++) {
				GameObject item = ItemList [i];
				VipGachaItem gatyaItem = item.GetComponent<VipGachaItem> ();
				gatyaItem.showAnimation (false);
				gatyaItem.SetMask (false);
			}
		}

	}

	/// <summary>
	/// Shows a retried result on the revealed card without spinning the wheel again.
	/// </summary>
	public void setRetryContent (VIPGachaResultVO vo)
	{
		resultVO = vo;
		UpdateRetryStat (vo.retryInfo);
		card.SetContent (vo.drop.cardList [0], null);
		SoundHelper.PlaySFX ("SFX/VIP/Wheel/CardReveal");
		cardAnimator.Play ("DialAnimation");
		cardAnimator.SetBool ("ShowCardAnima", true);

	}

	//show card
	public IEnumerator showCard ()
	{

		setMask (true);

		//stop rolling sound
		SoundHelper.StopSFX ("SFX/VIP/Wheel/Spin");
		SoundHelper.PlaySFX ("SFX/VIP/Wheel/Stop");
		yield return new WaitForSeconds (0.5f);

		// Fifty steps of 0.01 take the alpha from 1 down to 0.51. Because each wait lasts at least
		// one frame, the fade takes about half a second or longer.
		for (int i=0; i<50; i++) {
			DialTexture.alpha = 1 - 0.01f * i;
			yield return new WaitForSeconds (0.01f);
		}
		ShowCard (true);
		SparkEffect.gameObject.SetActive (false);
		SoundHelper.PlaySFX ("SFX/VIP/Wheel/CardReveal");
		yield return new WaitForSeconds (0.5f);
		// Only from here can retry and return act on the result.
		CanReturnBack = true;
	}


	#region graphics

	/// <summary>
	/// The root turns by the angle and each item turns by the negative angle, so the icons stay
	/// upright. When rotateItem is false, the items turn with the root.
	/// </summary>
	public void rotateTheDial (float angle, bool rotateItem = true)
	{

		Quaternion q = Quaternion.Euler (0, 0, angle);
		ItemsRoot.gameObject.transform.localRotation = q;

		q = Quaternion.Euler (0, 0, -angle);
		if (!rotateItem) {
			return;
		}
		for (int i=0; i<ItemList.Count; i++) {
			GameObject item = ItemList [i];
			item.gameObject.transform.localRotation = q;
		}
	}

	public void ClearContent ()
	{
		if (ItemList != null) {
			for (int i=0; i<ItemList.Count; i++) {
				DestroyObject (ItemList [i]);
				ItemList [i] = null;
			}
			ItemList.Clear ();
		}
		cardHolder.transform.localScale = Vector3.zero;
	}

	#endregion

	#region events

	private void OnRetry (GameObject obj)
	{
		if (CanReturnBack && resultVO != null) {
			// Sends the card currently shown as the notification body.
			ApplicationFacade.Instance.SendNotification ("vipGachaVipRetry", resultVO.drop.cardList [0]);
		}

	}

	private void OnReturn (GameObject obj)
	{

		if (CanReturnBack) {
			ClearContent ();
			// The mediator handles onClick by popping the module.
			onClick ();
		}
	}

	#endregion

	#region private

	private void ShowCard (bool show)
	{
		cardHolder.gameObject.SetActive (show);
		if (show) {
			cardAnimator.Play ("DialAnimation");
			cardAnimator.SetBool ("ShowCardAnima", true);
		} else {
			cardAnimator.SetBool ("ShowCardAnima", false);
			cardAnimator.Play ("empty");
		}
	}

	private void ResetToBegin ()
	{
		ShowCard (false);
		setMask (false);
		animaStarted = false;
		SparkEffect.gameObject.SetActive (false);
	}

	private void CreateRewardItems (QuestRewardNewVO[] items)
	{

		// Kept so that FindDropItemIndex can match the result against the slots.
		this.items = items;
		if (items != null) {
			float radius = Radius * 0.8f;
			int itemCount = items.Length;
			if (ItemList == null) {
				ItemList = new List<GameObject> ();
			} else {
				ItemList.Clear ();
			}
			GameObject newItem;
			for (int i=0; i<MAX_ITEMS; i++) {
				if (i < itemCount) {
					newItem = NGUITools.AddChild (ItemsRoot.gameObject, ItemsPrefab.gameObject);
					// Slot i is placed i×30 degrees clockwise from the top. For example, i=0 gives
					// (0, r) and i=3 gives (r, 0).
					newItem.transform.localPosition = new Vector3 (Mathf.Sin (Mathf.PI * i / 6) * radius, Mathf.Cos (Mathf.PI * i / 6) * radius, 0);
					ItemList.Add (newItem);
					VipGachaItem popItem = newItem.GetComponent<VipGachaItem> ();
					popItem.SetContent (items [i], true);
				}
			}

		}
	}

	private void SetTextrues ()
	{
		textureBG.SetMiscRes ("vip_MainBg");
	}

	private void ShowTapToGo (bool show)
	{
		TapGoPanel.gameObject.SetActive (show);
		if (show) {
			TapGoPanel.alpha = 0;
			TapGoTweenAlpha.ResetToBegin ();
			TapGoTweenAlpha.Play (show);
		}
	}

	//reset all states after times out, otherwise the process will be stuck
	private void TimeOut ()
	{
		isRolling = false;
		// Falls back to slot 0 so that RollToTarget and showCard can still finish.
		targetIndex = 0;
	}


	private int FindDropItemIndex (QuestRewardNewVO rewardItem)
	{
		if (rewardItem != null) {

			for (int i = 0; i < items.Length; i++) {
				// Compares only extra.subtype, and the first matching slot wins.
				if (items [i].extra.subtype == rewardItem.extra.subtype) {
					return i;
				}
			}
		}

		return 0;
	}

	//1 item = 30degree
	private float GetTagetAngle (int target)
	{
		int angle = 30;
		float targetAngle = target * angle;

		return targetAngle;
	}

	private float GetCurAngle ()
	{
		return ItemsRoot.transform.localEulerAngles.z;
	}

	#endregion
}
