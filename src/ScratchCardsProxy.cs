/*
 * Holds the scratch-card state from the server and keeps it current as cards are scratched,
 * claimed or replaced. Each request posts an action to the same gateway. Each reply lands in a
 * handler that changes mainVO and then sends a notification tagged "server_response". The map
 * array marks each cell 0 until it is scratched and 1 after; IsCurrentDone reads it, ScratchCard
 * sets one cell, ScratchAll replaces it and SetMainVOMaps fills it. The reply handlers read mainVO
 * and the timestamp that the first GetInfo reply sets up, so that reply needs to arrive first.
 */
using System.Collections.Generic;

public class ScratchCardsProxy : PureMVC.Patterns.Proxy
{
	public const string NAME = "scratch_cards_proxy";

	private string url = "gateway.php";
	private TimeStamp timeStamp;

	public ScratchCardsMainVO mainVO { get; private set;}

	public ScratchCardsProxy() : base(NAME)
	{ }

	#region Function
	public bool IsCurrentDone()
	{
		if (this.mainVO == null)
			return false;

		// The map is stored untyped and read as int[]; a single 0 cell means the card is not
		// finished.
		var map = mainVO.map as int[];
		for (int i = 0; i < map.Length; ++i) {
			if (map [i] == 0)
				return false;
		}

		return true;
	}

	public bool IsCurrentCliamed()
	{
		if (this.mainVO == null)
			return false;

		var done = this.IsCurrentDone ();
		// FinishedMap fills every cell with 1 after the last card, so the first half of this check
		// is true once the cards run out.
		return done && this.mainVO.IsAllFinished();
	}

	public bool HasNext()
	{
		if (this.mainVO == null)
			return false;

		return this.mainVO.leftCards > 0;
	}

	#endregion

	#region Network Request
	public void GetInfo()
	{
		var dict = new Dictionary<string, string> ();
		dict.Add ("action", "ScratchCardsService.getInfo");
		DServerConnection.instance.Post<ScratchCardsMainVO> (url, dict, GetInfoFormService);
	}

	public void RefreshCard()
	{
		var dict = new Dictionary<string, string> ();
		dict.Add ("action", "ScratchCardsService.refresh");
		DServerConnection.instance.Post<ScratchCardsMainVO> (url, dict, 
			(ScratchCardsMainVO vo) => {
				// This reply only supplies a new card id; the local map is reset to all zeros and
				// the info notification is sent again with that id.
				this.SetMapCardId (vo.cardId);
			});
	}

	public void ScratchCard(int index)
	{
		var dict = new Dictionary<string, string> ();
		dict.Add ("action", "ScratchCardsService.scratch");
		dict.Add ("target", index.ToString());
		DServerConnection.instance.Post<ScratchCardsDropVO> (url, dict, 
			(ScratchCardsDropVO dropVO) => {
				if(dropVO.success)
				{
					var map = this.mainVO.map as int[];
					// Only the scratched cell is marked locally; a reply without success leaves
					// the map unchanged and sends nothing.
					map[index] = 1;
					this.DropItem(dropVO);
				}
			});
	}

	public void Claim()
	{
		var dict = new Dictionary<string, string> ();
		dict.Add ("action", "ScratchCardsService.claim");
		DServerConnection.instance.Post<ScratchCardsRewardVO> (url, dict, 
			this.ClaimCardHandler, 
			(object obj) => {
				this.SendNotification("menu_option_go_home");
				return false;
			});
	}

	public void ScratchAll()
	{
		var dict = new Dictionary<string, string> ();
		dict.Add ("action", "ScratchCardsService.scratchAll");
		DServerConnection.instance.Post<ScratchAllRewardsVO> (url, dict, 
			this.ScratchAllHandler);
	}

	#endregion

	#region Service Handler

	private void GetInfoFormService(ScratchCardsMainVO mainVO)
	{
		// TimeStamp converts to bool here, so a missing stamp is created and an existing one
		// restarts, marking when this info reply arrived.
		if (!this.timeStamp) {
			this.timeStamp = new TimeStamp ();
		} else {
			this.timeStamp.UpdateStartTime ();
		}

		this.GetInfoHandler (mainVO);
	}

	private void GetInfoHandler(ScratchCardsMainVO mainVO)
	{
		// The span taken from the timestamp is subtracted from the server countdown, so re-sending
		// the stored VO later from SetMapCardId or FinishedMap reports less remaining time; for
		// example, endCountDown 600 and a span of 30 give 570.
		var targetTime = timeStamp.GetTimeSpan (true);
		mainVO.endCountDown -= targetTime;
		// hideCountDown is shortened only for a VO that is not the one already stored, so re-sends
		// don't reduce it twice; for example, 900 minus an endCountDown of 570 gives 330, and a
		// negative endCountDown subtracts 0.
		if (mainVO != this.mainVO)
			mainVO.hideCountDown -= (mainVO.endCountDown > 0 ? mainVO.endCountDown : 0);
		this.mainVO = mainVO;
		this.SendNotification ("sctch_cards__get_info", mainVO, "server_response");
	}

	private void DropItem(ScratchCardsDropVO dropVO)
	{
		this.SendNotification ("scratch_cards__scratch_card", dropVO, "server_response");
	}

	private void ClaimCardHandler(ScratchCardsRewardVO rewardVO)
	{
		// A claim uses up one card; the next card id is applied only while cards remain and the id
		// is positive, otherwise every cell is set to 1 and the card counts as done.
		this.mainVO.leftCards--;
	
		if (rewardVO.nextCardId > 0 && this.mainVO.leftCards > 0) {
			this.SetMapCardId(rewardVO.nextCardId);
		} else {
			this.FinishedMap ();
		}

		this.SendNotification ("scratch_cards__claim_card", rewardVO, "server_response");
	}

	private void SetMapCardId(int newCardId)
	{
		// SetMainVOMaps changes the array in place and returns that same array, so this assignment
		// keeps the reference.
		var map = this.SetMainVOMaps (0);
		this.mainVO.map = map;
		this.mainVO.cardId = newCardId;

		this.GetInfoHandler (this.mainVO);
	}

	private void ScratchAllHandler(ScratchAllRewardsVO allRewardsVO)
	{
		// The server's mapInfo replaces the whole map; the info notification is not sent again
		// here.
		this.mainVO.map = allRewardsVO.mapInfo;

		this.SendNotification ("scratch_cards__scratch_all", allRewardsVO, "server_response");
	}

	private void FinishedMap()
	{
		this.SetMainVOMaps (1);
		this.GetInfoHandler (this.mainVO);
	}

	private int[] SetMainVOMaps(int status)
	{
		var map = this.mainVO.map as int[];
		for (int i = 0; i < map.Length; ++i) {
			map [i] = status;
		}

		return map;
	}
	#endregion
}
