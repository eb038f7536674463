/*
 * Wraps the card-donation server calls. Each request method fills a parameter dictionary whose
 * "action" key names the service call, posts it to the gateway through DServerConnection, and a
 * callback turns the typed reply into a notification tagged "server_response". The DonateCardsVO
 * stored by the GetCards reply is the shared state. DonateCard, RepairCard, RefundCard,
 * BeginDonateCard and the finished check all read or update cards in it, so GetCards must have
 * answered before they are used. Card info is cached after its first reply, and Release drops both
 * cached objects.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

public class DonateCardsProxy : Proxy
{
	public new const string NAME = "DonateCardsProxy";
	/// <summary>
	/// Relative gateway path; every request in this class posts to it and tells the calls apart
	/// only by the "action" parameter.
	/// </summary>
	private readonly string Url_GateWay = "gateway.php";

	/// <summary>
	/// Filled by GetCardsInfoHandler. While it is set, GetCardsInfo answers from it without a
	/// server request.
	/// </summary>
	private DonateCardsInfo donateCardsInfoCache;
	private DonateCardsVO donateCardsVO;
	/// <summary>
	/// Created on the first GetCards reply and restarted on each later one. Its span is subtracted
	/// from the countdown in GetCardsHandler.
	/// </summary>
	private TimeStamp timeStamp;

	public DonateCardsProxy ()
		: base (NAME)
	{
		// Starts the proxy with both caches null, so the first GetCardsInfo call always goes to
		// the server.
		Release ();
	}

	public DonateCardsVO Data {
		get{ return donateCardsVO; }
	}

	public void Release ()
	{
		donateCardsInfoCache = null;
		donateCardsVO = null;
	}
	//-----------------------------------
	// 请求卡册捐献信息
	//---------------------------------
	public void GetCards ()
	{
		Dictionary<string, string> parames = new Dictionary<string, string> ();
		parames.Add ("action", "DonateCardsService.getCards");
		// The reply arrives in GetCardsFormService, which restarts the timer and then hands the
		// reply to GetCardsHandler.
		DServerConnection.instance.Post<DonateCardsVO> (Url_GateWay, parames, GetCardsFormService);
	}

	private void GetCardsFormService (DonateCardsVO donateCardsVO)
	{
		// The timer must exist before GetCardsHandler reads it, which is why it is created or
		// restarted before the handler call.
		if (timeStamp == null) {
			timeStamp = new TimeStamp ();
		} else {
			timeStamp.UpdateStartTime ();
		}
		GetCardsHandler (donateCardsVO);
	}

	private void GetCardsHandler (DonateCardsVO donateCardsVO)
	{
		int timeSpan = timeStamp.GetTimeSpan (true);
		donateCardsVO.endCountDown -= timeSpan;
		// hideCountDown is reduced by the remaining end countdown, clamped at zero. Example:
		// endCountDown 100 and hideCountDown 150 give 50; an endCountDown of -5 leaves
		// hideCountDown unchanged.
		donateCardsVO.hideCountDown -= donateCardsVO.endCountDown > 0 ? donateCardsVO.endCountDown : 0;

		// The adjusted reply replaces the cache that FindCardItemVO, IsFinished and
		// UpdateCardItemVO search.
		this.donateCardsVO = donateCardsVO;
		SendNotification ("donate_cards_get_cards", donateCardsVO, "server_response");
	}
	//--------------------------------------
	// 捐献 验证
	//------------------------------------
	public void DonateCard (int cardId)
	{
		// A finished card is claimed instead of donated, and no gem check is made.
		if (IsFinished (cardId)) {
			Cliam (cardId);
			return;
		}
		// The gem cost is taken from the cached card, so cardId must be present in the last
		// GetCards reply.
		int gems = FindCardItemVO (cardId).gems;

		// When the player lacks the gems, nothing is posted.
		if (!PlayerInfoProxy.Instance ().HaveEnoughGems (gems, true)) {
			return;
		}

		Dictionary<string, string> parames = new Dictionary<string, string> ();
		parames.Add ("action", "DonateCardsService.donate");
		parames.Add ("cardId", cardId.ToString ());
		// RefreshSingleCard swaps the returned card into the cache by cardId before notifying.
		DServerConnection.instance.Post<DonateSingleCardVO> (Url_GateWay, parames, RefreshSingleCard);
	}
	//------------------------------------
	// 请求卡册说明信息
	//-------------------------------------
	public void GetCardsInfo ()
	{
		// The cached info is still sent as the same notification, synchronously, so listeners see
		// no difference.
		if (donateCardsInfoCache != null) {
			GetCardsInfoHandler (donateCardsInfoCache);
			return;
		}
		Dictionary<string, string> parames = new Dictionary<string, string> ();
		parames.Add ("action", "DonateCardsService.getCardInfo");
		DServerConnection.instance.Post<DonateCardsInfo> (Url_GateWay, parames, GetCardsInfoHandler);
	}

	private void GetCardsInfoHandler (DonateCardsInfo donateCardsInfo)
	{
		donateCardsInfoCache = donateCardsInfo;
		SendNotification ("donate_cards_get_cards_infor", donateCardsInfo, "server_response");
	}
	//--------------------------------------------
	// 开始捐献
	//--------------------------------------------

	public void BeginDonateCard (int cardId, int cardPosition)
	{
		Dictionary<string, string> parames = new Dictionary<string, string> ();
		parames.Add ("action", "DonateCardsService.start");
		parames.Add ("cardId", cardId.ToString ());
		parames.Add ("pos", cardPosition.ToString ());
		// The returned card is written into the cached array at slot cardPosition, not matched by
		// cardId as UpdateCardItemVO does. The position then travels with it in a
		// DonateCardBeginVO.
		DServerConnection.instance.Post<DonateSingleCardVO> (Url_GateWay, parames, (DonateSingleCardVO vo) => {
			donateCardsVO.donateCards [cardPosition] = vo.donateCard;
			AddDonateCard (new DonateCardBeginVO (vo.donateCard, cardPosition));
		});
	}
	public void AddDonateCard (DonateCardBeginVO donateSingleCardVO)
	{
		// Uses the same notification name as RefreshSingleCard, but its body is a
		// DonateCardBeginVO, so listeners receive two different body types under one name.
		SendNotification ("donate_cards_refresh_single_card", donateSingleCardVO, "server_response");
	}
	private void RefreshSingleCard (DonateSingleCardVO donateSingleCardVO)
	{
		UpdateCardItemVO (donateSingleCardVO.donateCard);
		SendNotification ("donate_cards_refresh_single_card", donateSingleCardVO, "server_response");
	}
	//-------------------------------------------------
	// 领取卡牌
	//-----------------------------------------------
	private void ClaimCardHandler (DonateSingleCardVO donateSingleCardVO)
	{
		SendNotification ("donate_claim_card", donateSingleCardVO, "server_response");
	}
	//-------------------------------------------
	// 返还 收集
	//------------------------------
	public void GetRepairInfo ()
	{
		Dictionary<string, string> parames = new Dictionary<string, string> ();
		parames.Add ("action", "DonateCardsService.getRepairInfo");
		DServerConnection.instance.Post<DonateRepairVO> (Url_GateWay, parames, GetRepairInfoHandler);
	}

	public void GetRepairInfoHandler (DonateRepairVO donateRepairVO)
	{
		SendNotification ("donate_cards_show_refund_repair", donateRepairVO, "server_response");
	}
	//--------------------------------
	// 收集 验证
	//-----------------------
	public void RepairCard (int cardId)
	{
		// Same order as DonateCard: claim if finished, check the cached gem cost, then post.
		if (IsFinished (cardId)) {
			Cliam (cardId);
			return;
		}
		int gems = FindCardItemVO (cardId).gems;
		if (!PlayerInfoProxy.Instance ().HaveEnoughGems (gems, true)) {
			return;
		}
		Dictionary<string, string> parames = new Dictionary<string, string> ();
		parames.Add ("action", "DonateCardsService.repair");
		parames.Add ("cardId", cardId.ToString ());
		DServerConnection.instance.Post<DonateSingleRepairItemVO> (Url_GateWay, parames, RepairCardHandler);
	}

	//-------------------------------
	// 返还花费
	//-----------------------------
	public void RefundCard (int cardId)
	{
		Dictionary<string, string> parames = new Dictionary<string, string> ();
		parames.Add ("action", "DonateCardsService.refund");
		parames.Add ("cardId", cardId.ToString ());
		DServerConnection.instance.Post<BaseVO> (Url_GateWay, parames, (BaseVO vo) => {
			// The refund reply's content is not read. The repair-list entry is built from the
			// cached card and a repair item carrying only cardId.
			DonateSingleRepairItemVO donateSingleRepairItemVO = new DonateSingleRepairItemVO ()
			{
				donateCard = FindCardItemVO (cardId),
				repairCard = new DonateRepairItemVO () { cardId = cardId },
			};
			// The cached card gets claimed = 2 before it is written back and broadcast.
			donateSingleRepairItemVO.donateCard.claimed = 2;

			UpdateCardItemVO (donateSingleRepairItemVO.donateCard);

			// Two notifications follow: one for the repair list and one for the donation card
			// view.
			RepairCardHandler (donateSingleRepairItemVO);

			RefreshSingleCard (new DonateSingleCardVO { donateCard = donateSingleRepairItemVO.donateCard });
		});
	}

	private void RepairCardHandler (DonateSingleRepairItemVO repairItemVO)
	{
		SendNotification ("donate_refresh_repair_single_card", repairItemVO, "server_response");
	}
	//-----------------------------
	//领取
	//----------------------------
	public void Cliam (int cardId)
	{
		Dictionary<string, string> parames = new Dictionary<string, string> ();
		parames.Add ("action", "DonateCardsService.claim");
		parames.Add ("cardId", cardId.ToString ());
		DServerConnection.instance.Post<DonateSingleCardVO> (Url_GateWay, parames, (DonateSingleCardVO vo) => {
			ConfirmationVO confirmationVO = 
				ConfirmationExtension.GetConfirmationVO ("cardDonate.hint.claim", null, 3);

			// The confirmation dialog is shown before the claim notification is sent.
			confirmationVO.SetButtonStatus (1).ShowConfimView ();

			ClaimCardHandler (vo);
		});
	}

	/// <summary>
	/// Returns false when the card is not in the cache. Otherwise the card decides using the cached
	/// finishTimes.
	/// </summary>
	private bool IsFinished (int cardId)
	{

		DonateCardItemVO donateCardItemVO = FindCardItemVO (cardId);

		if (donateCardItemVO != null) {
			return donateCardItemVO.IsFinished (donateCardsVO.finishTimes);
		}
		return false;
	}

	/// <summary>
	/// Linear search over the cached cards that skips null slots and returns the first card with a
	/// matching cardId. Returns null when nothing is cached or nothing matches.
	/// </summary>
	private DonateCardItemVO FindCardItemVO (int cardId)
	{
		if (null != donateCardsVO) {
			foreach (DonateCardItemVO donateCardItemVO in donateCardsVO.donateCards) {
				if (null != donateCardItemVO && donateCardItemVO.cardId == cardId) {
					return donateCardItemVO;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Replaces the first cached slot with the same cardId and returns the new item. Returns null
	/// for null input or no match, and never appends. The cache must already be loaded.
	/// </summary>
	private DonateCardItemVO UpdateCardItemVO (DonateCardItemVO donateCardVO)
	{

		if (donateCardVO == null) {
			return null;
		}

		DonateCardItemVO[] donateCards = donateCardsVO.donateCards;
		for (int i = 0; i < donateCards.Length; i++) {
			if (donateCards [i] != null && donateCards [i].cardId == donateCardVO.cardId) {
				donateCards [i] = donateCardVO;
				return donateCards [i];
			}
		}
		return null;
	}
}
