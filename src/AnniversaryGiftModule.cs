/*
 * Drives a gift-opening popup: a closed chest is shown, clicking it plays a light flash and an
 * opening animation, and then the gift's reward slots fly out of the chest one by one. When a gift
 * is shown, its reward slots are filled off-screen so the UITable can lay them out, and then
 * hidden; the laid-out local positions stay on the slot transforms and become the targets of the
 * fly-out. A gift array is walked through curIndex, each gift leading into the next after its
 * rewards appear. The last gift ends in an optional confirmation dialog or closes the view, which
 * invokes the gift's OnFinished callback.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class AnniversaryGiftModule : MonoBehaviour {
	#region child objs
	[SerializeField]
	private GameObject go_closedBox;
	[SerializeField]
	private GameObject go_oepndBox;
	[SerializeField]
	private UITexture tex_lightEff;
	[SerializeField]
	private CommonReward[] rewardItems;
	[SerializeField]
	private GameObject go_rewardContainer;
	#endregion
	private ConfirmationVO confirmVO;
	private readonly float LightOnDuration = 0.3f;
	private BoxCollider clickCollider;
	/// <summary>
	/// Number of reward slots filled for the current gift; ShowRewardAnim animates only this many
	/// slots.
	/// </summary>
	private int count;
	/// <summary>
	/// Index of the next gift in giftVOs; it is one past the gift on screen because SetNextContent
	/// increments after showing.
	/// </summary>
	private int curIndex;
	private string confirmString;
	private GiftVO giftVO;
	private GiftVO[] giftVOs;
	public bool IsShow {
		get;
		set;
	}

	/// <summary>
	/// Starts a multi-gift sequence at index 0, and ShowRewardAnim shows the remaining gifts in
	/// turn; the array needs at least one element because the first gift is read at once.
	/// </summary>
	public void SetContent(GiftVO[] giftVO){
		this.giftVOs = giftVO;
		curIndex = 0;
		SetNextContent();
	}

	private void SetNextContent(){
		SetContent (giftVOs [curIndex]);
		curIndex ++;
	}

	/// <summary>
	/// Resets the chest to closed and unlit with clicks enabled, fills the slots from reward (or
	/// from reward2 only when reward is null), and raises the screen mask for LightOnDuration.
	/// </summary>
	public void SetContent(GiftVO giftVO) {
		this.giftVO = giftVO;
		IsShow = true;
		this.confirmString = giftVO.ConfrimString;
		ActiveOpenedBox (false);
		ResetAnim ();
		gameObject.SetActive (true);
		if (giftVO.reward != null) {
			SetReward (giftVO.reward);
		} else if (giftVO.reward2 != null) {
			SetReward (giftVO.reward2);
		}
		float duration = LightOnDuration;
		MainContainer.ShowScreeMaskWhitCounter (this, true, false, duration);
	}

	/// <summary>
	/// Rebuilds the current gift after 50 ms, but only if the view was not closed meanwhile;
	/// deactivating the object also stops running coroutines, so an opening in progress starts over
	/// from the closed chest.
	/// </summary>
	public void RefreshView() {
		if (giftVO == null) {
			return;
		}
		gameObject.SetActive (false);
		FPSDisplay.SetTimeout (50, delegate {
			if (IsShow) {
				gameObject.SetActive (true);
				SetContent (giftVO);
			}
		});
	}

	private void ActiveOpenedBox(bool opened){
		go_closedBox.SetActive (!opened);
		go_oepndBox.SetActive (opened);
	}

	void OnClick () {
		PlayChestAnim ();
	}

	private void PlayChestAnim(){
		// Clicks are disabled first so a second click cannot start another opening while one runs;
		// ResetAnim turns them back on.
		EnableClick (false);
		StartCoroutine (OpenChestAnim ());
	}

	private void ResetAnim(){
		go_oepndBox.transform.localPosition = Vector3.zero;
		go_oepndBox.transform.localScale = Vector3.one;
		tex_lightEff.alpha = 0;
		EnableClick (true);
	}

	private IEnumerator OpenChestAnim(){
		{
			float timer = 0;
			// The frame time is sampled once, so the loop runs LightOnDuration divided by that
			// first delta frames, whatever later frames take.
			float delatTime = Time.deltaTime;
			tex_lightEff.alpha = 0;
			// Per-frame lerp factor assuming 30 frames per second: 1 / (30 * 0.3) is about 0.111,
			// so alpha closes about 11% of its remaining gap to 1 each frame.
			float step = (1.0f / (30.0f * LightOnDuration));
			while(timer < LightOnDuration){
				tex_lightEff.alpha = Mathf.Lerp (tex_lightEff.alpha, 1, step);
				timer += delatTime;
				yield return null;
			}
		}
		yield return null;
		// After the flash, the light is cleared and the opened box replaces the closed one before
		// the 0.5 s pause.
		tex_lightEff.alpha = 0;
		ActiveOpenedBox (true);
		yield return new WaitForSeconds (0.5f);
		{
			float scaleDuration = 0.3f;
			{
				float timer = 0;
				{
					float deltaTime = Time.deltaTime;
					Vector3 size = Vector3.one * 0.5f;
					{
						Transform trans = go_oepndBox.transform;
						while(timer < scaleDuration){
							// Eases the opened box toward half size, closing 10% of the remaining
							// gap per frame for about 0.3 s.
							trans.localScale = Vector3.Lerp (trans.localScale, size, 0.1f);
							timer += deltaTime;
							yield return null;
						}
					}
				}
			}
		}
		{
			float scaleDuration = 0.3f;
			{
				float timer = 0;
				{
					float deltaTime = Time.deltaTime;
					Vector3 targetPos = new Vector3 (0, -180, 0);
					{
						Transform trans = go_oepndBox.transform;
						while(timer < scaleDuration){
							// Then slides it toward y = -180 in the same way.
							trans.localPosition = Vector3.Lerp (trans.localPosition, targetPos, 0.1f);
							timer += deltaTime;
							yield return null;
						}
					}
				}
			}
		}
		yield return new WaitForSeconds (0.2f);
		StartCoroutine (ShowRewardAnim());
	}

	private IEnumerator ShowRewardAnim(){
		int index = 0;
		foreach(var item in rewardItems){
			Transform trans = item.transform;
			Vector3 targetPos = trans.localPosition;
			// Each slot starts at the chest's world position and eases back to the local position
			// the UITable gave it in SetReward, closing 30% of the gap per frame for 0.3 s.
			trans.position = go_oepndBox.transform.position;
			item.gameObject.SetActive (true);
			float duration = 0.3f;
			while(duration > float.Epsilon){
				trans.localPosition = Vector3.Lerp (trans.localPosition, targetPos, 0.3f);
				duration -= Time.deltaTime;
				yield return null;
			}
			index++;
			// Stops after count slots in array order, matching the slots SetReward activated.
			if(index >= count){
				break;
			}
		}
		yield return new WaitForSeconds (0.7f);
		// to next 
		if (HasNextReward ()) {
			SetNextContent ();
		} else if(!string.IsNullOrEmpty(confirmString)){
			ShowRewardConfirm ();
		} else {
			CloseView ();
		}
	}

	/// <summary>
	/// The first cardCount slots get cards and the following ones get extras. With cardCount 2,
	/// extraCount 3 and count 5, slots 0-1 show card[0..1], slots 2-4 show extra[0..2], and slots
	/// past count are deactivated.
	/// </summary>
	private void SetReward(RewardVO rewardVO){
		count = rewardVO.RewardCount ();
		int cardCount = rewardVO.CardCount ();
		int extraCount = rewardVO.ExctraCount ();
		Vector3 originPos = go_rewardContainer.transform.localPosition;
		// The container is parked far away so Reposition can lay out the active slots unseen;
		// after 1000 ms it moves back and all slots are hidden until ShowRewardAnim reveals them.
		go_rewardContainer.transform.localPosition = Vector3.one * 9999;
		for (int i = 0; i < rewardItems.Length; i++) {
			rewardItems[i].gameObject.SetActive (i < count);
			if (i < count) {
				int index = i - cardCount;
				if (i < cardCount) {
					rewardItems [i].SetCardContent (rewardVO.card [i]);
				} else if (index < extraCount) {
					rewardItems [i].SetItem (rewardVO.extra [index]);
				}
			}
		}
		go_rewardContainer.GetComponent<UITable> ().Reposition ();
		FPSDisplay.SetTimeout (1000, delegate {
			go_rewardContainer.transform.localPosition = originPos;
			HideReward ();
		});
	}

	/// <summary>
	/// Same layout flow for a flat list: card rewards are resolved to deck items by subtype through
	/// GDSProxy, and item rewards are passed as they are.
	/// </summary>
	private void SetReward(RewardBaseVO[] rewards) {
		count = rewards.Length;
		Vector3 originPos = go_rewardContainer.transform.localPosition;
		go_rewardContainer.transform.localPosition = Vector3.one * 9999;
		RewardBaseVO rewardVO = null;
		for (int i = 0; i < rewardItems.Length; i++) {
			rewardItems[i].gameObject.SetActive (i < count);
			if (i < count) {
				rewardVO = rewards[i];
				if(rewardVO.IsCard) {
					rewardItems[i].SetCardContent(GDSProxy.Instance.GetCardDeckItemVO(rewardVO.subtype));
				} else if(rewardVO.IsItem) {
					rewardItems[i].SetItem(rewardVO);
				}
			}
		}
		go_rewardContainer.GetComponent<UITable>().Reposition();
		FPSDisplay.SetTimeout(1000, delegate {
			go_rewardContainer.transform.localPosition = originPos;
			HideReward();
		});
	}

	private void HideReward(){
		foreach (var item in rewardItems) {
			item.gameObject.SetActive (false);
		}
	}

	private void ShowRewardConfirm(){
		// Built once and reused until Release clears it; the confirm callback closes the view
		// whatever its bool is.
		if (confirmVO == null) {
			confirmVO = ConfirmationExtension.GetConfirmationVO (string.Empty, null)
				.SetInnerString (confirmString)
					.SetButtonStatus (EnumConfirmationButtonStatus.CONFIRM_ONLY)
					.SetTimeOut (10000)
					.SetDescPivot (UIWidget.Pivot.Left)
					.SetConfrimCallBack (delegate(bool isConfirm) {
						CloseView ();
				});
		}
		ConfirmationExtension.ShowConfimView (confirmVO);
	}

	public void Release(){
		confirmVO = null;
		giftVO = null;
		giftVOs = null;
	}

	private void CloseView(){
		gameObject.SetActive (false);
		MainContainer.ShowScreeMaskWhitCounter (this, false);
		IsShow = false;
		// OnFinished must run before Release, because Release nulls giftVO.
		if(giftVO.OnFinished !=  null) {
			giftVO.OnFinished.Invoke();
		}
		Release();
	}

	/// <summary>
	/// curIndex is already past the shown gift: with 3 gifts, after the first one curIndex is 1
	/// &lt; 3, so the second follows, and after the third it is 3, so the sequence ends.
	/// </summary>
	private bool HasNextReward(){
		return giftVOs != null && curIndex < giftVOs.Length;
	}

	private bool EnableClick(bool bEnable){
		// The collider is looked up on first use and cached.
		if (clickCollider == null) {
			clickCollider = GetComponent<BoxCollider>();
		}
		clickCollider.enabled = bEnable;
		return clickCollider.enabled;
	}
}
