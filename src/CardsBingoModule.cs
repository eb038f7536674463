/*
 * Switches between the map, capture and reward panels through ShowView, which records CurViewType
 * and raises OnViewChanged. A cell click stores the cell as curCell and reports it; the capture
 * panel is then filled for that cell, and picking a card there reports the cell's index and the
 * card's gid and returns to the map. Update compares Time.realtimeSinceStartup with the end and
 * hide deadlines set by SetContent, firing time-up on the shown cells once and OnHideTimeUpEvent
 * once.
 */
using System;
using UnityEngine;

/**
 * The cards bingo event: the map of cards to capture, the card choice of a capture and the rewards.
 */
public class CardsBingoModule : MonoBehaviour
{
	public enum ViewType
	{
		Main,
		Capture,
		Reward
	}

	public event Action<CardsBingoCellItem> OnCellItemClickEvent;
	/** map position and gid of the card given for it */
	public event Action<int, int> OnCaptureCardSelcedEvent;
	public event Action OnViewChanged;
	/** the event is over and hidden */
	public event Action OnHideTimeUpEvent;

	[SerializeField]
	private CardsBingoCellItem[] cellItems;
	[SerializeField]
	private GameObject go_main;
	[SerializeField]
	private CardsBingoCaptureView captureView;
	[SerializeField]
	private GameObject go_reward;
	[SerializeField]
	private UILabel lab_countDown;

	/// <summary>
	/// Set by a cell click and cleared by Release; SetCaptureView does nothing while it is null.
	/// </summary>
	private CardsBingoCellItem curCell;
	/// <summary>
	/// Absolute Time.realtimeSinceStartup deadlines, unaffected by Time.timeScale.
	/// </summary>
	private float endTime;
	private float hideTime;
	/// <summary>
	/// These flags make each deadline fire only once per SetContent.
	/// </summary>
	private bool isEnded;
	private bool isHidden;

	public ViewType CurViewType
	{
		get;
		private set;
	}

	void Awake()
	{
		foreach (CardsBingoCellItem cell in cellItems)
		{
			cell.OnCellClick += OnCellClick;
		}
		captureView.OnSelcetedEvent += (DeckItemVO card) =>
		{
			if (OnCaptureCardSelcedEvent != null && curCell != null)
			{
				// Reported only while a cell is current, but the panel returns to the map either
				// way.
				OnCaptureCardSelcedEvent(curCell.Index, card.gid);
			}
			GotoMainView();
		};
	}

	void Update()
	{
		if (!isEnded && Time.realtimeSinceStartup >= endTime)
		{
			isEnded = true;
			foreach (CardsBingoCellItem cell in cellItems)
			{
				// Only cells holding map data are active, so only they are told time is up.
				if (cell.gameObject.activeSelf)
				{
					cell.TimeUp();
				}
			}
		}
		if (!isHidden && Time.realtimeSinceStartup >= hideTime)
		{
			isHidden = true;
			if (OnHideTimeUpEvent != null)
			{
				OnHideTimeUpEvent();
			}
		}
		if (lab_countDown != null)
		{
			// Remaining seconds are clamped at zero and truncated, e.g. 90.7 seconds left shows as
			// 90.
			lab_countDown.text = PrideRo.Utils.FormatDowncountByHour((int)Mathf.Max(0f, endTime - Time.realtimeSinceStartup));
		}
	}

	public void SetContent(CardsBingoVO.CardsBingoEntranceVO entranceVO)
	{
		// A null map counts as zero cells and hides them all; map entries past the number of cell
		// items are ignored.
		int count = entranceVO.map != null ? entranceVO.map.Length : 0;
		for (int i = 0; i < cellItems.Length; i++)
		{
			cellItems[i].gameObject.SetActive(i < count);
			if (i < count)
			{
				cellItems[i].Index = i;
				cellItems[i].SetContent(entranceVO.map[i]);
			}
		}
		// Countdowns are turned into deadlines from now, e.g. endCountDown 3600 at realtime 100
		// gives endTime 3700.
		endTime = Time.realtimeSinceStartup + entranceVO.endCountDown;
		hideTime = Time.realtimeSinceStartup + entranceVO.hideCountDown;
		// Cleared so a new board can time out again.
		isEnded = false;
		isHidden = false;
		ShowView(ViewType.Main);
	}

	public void SetCaptureView(CardsBingoVO.CardsBingoCaptureVO captureVO)
	{
		if (curCell == null)
		{
			return;
		}
		// shown first: its card page fills only while active
		ShowView(ViewType.Capture);
		captureView.SetContent(curCell.CellData.id, captureVO);
	}

	public void SetRewardView(CardsBingoVO.CardsBingoRewardsInfoVO rewardsVO)
	{
		ShowView(ViewType.Reward);
	}

	/** back to the map; false when already there */
	public bool GotoMainView()
	{
		if (CurViewType == ViewType.Main)
		{
			return false;
		}
		// True tells the caller the back step was handled here.
		ShowView(ViewType.Main);
		return true;
	}

	public void Release()
	{
		curCell = null;
		captureView.Release();
		ShowView(ViewType.Main);
	}

	private void OnCellClick(CardsBingoCellItem cell)
	{
		curCell = cell;
		if (OnCellItemClickEvent != null)
		{
			OnCellItemClickEvent(cell);
		}
	}

	private void ShowView(ViewType viewType)
	{
		// OnViewChanged fires on every call, even when the view does not change.
		CurViewType = viewType;
		go_main.SetActive(viewType == ViewType.Main);
		captureView.gameObject.SetActive(viewType == ViewType.Capture);
		go_reward.SetActive(viewType == ViewType.Reward);
		if (OnViewChanged != null)
		{
			OnViewChanged();
		}
	}
}
