/*
 * Hosts the maze screen: a top bar plus an entrance view and a room view, each instantiated from
 * its prefab on first use and toggled by ChangeView. The mediator passes in entrance or room data,
 * and entrance data containing an open room jumps straight into the room view. Player picks and
 * moves are checked locally for access and key items, then raised as OnMazeTypeSeleceted and
 * OnMazeRoomMove for the mediator to send on.
 */
using System;
using UnityEngine;

public class MazeModuleView : MonoBehaviour {
	[SerializeField]
	private MazeEntrance entrancePrefab;
	[SerializeField]
	private MazeRoom roomPrefab;
	[SerializeField]
	private MazeTopBar topbar;
	[SerializeField]
	private UITweener fadeInTween;

	private MazeEntrance entranceView;
	private MazeRoom roomView;
	private int goldenItemId;
	private int silverItemId;
	private int curChestId;
	private int curMazeType;
	private int curMazeView;

	private MazeEntranceVO mazeEntranceVO;

	public event Action<int> OnMazeTypeSeleceted;
	public event Action<int> OnMazeRoomMove;

	public int CurMazeType {
		get {
			return curMazeType;
		}
		// Assigning also pushes the type to the room view so its door textures match.
		private set {
			curMazeType = value;
			SetRoomMazeType();
		}
	}

	public int CurMazeView {
		get {
			return curMazeView;
		}
	}

	public class MazeViewType {
		public const int Entrance = 1;
		public const int Room = 2;
	}

	public void SetMazeContent(MazeEntranceVO mazeEntranceVO) {
		PlayFadeInTween();
		this.mazeEntranceVO = mazeEntranceVO;
		if (entranceView == null) {
			entranceView = InitMazeView(entrancePrefab);
			entranceView.OnRoomSelected += MazeSelected;
		}
		silverItemId = mazeEntranceVO.map.silver.itemId;
		goldenItemId = mazeEntranceVO.map.gold.itemId;
		topbar.SetItemId(goldenItemId, silverItemId);
		//Load Data
		if (LoadRoom(mazeEntranceVO)) {
			return;
		}
		SetMazeContent(entranceView, mazeEntranceVO, MazeViewType.Entrance);
		topbar.ShowChest(false);
		topbar.SetChestItem(0);
	}

	public void SetMazeContent(MazeRoomVO mazeRoomVO) {
		if (roomView == null) {
			roomView = InitMazeView(roomPrefab);
			roomView.OnDirectionSelect += MazeRoomMoved;
			roomView.ModuleViewAction += ModuleViewActionHandler;
			// The room view did not exist when CurMazeType was last set, so the stored type is
			// applied now.
			SetRoomMazeType();
		}
		SetMazeContent(roomView, mazeRoomVO, MazeViewType.Room);
		topbar.ShowChest(true);
	}

	private void SetMazeContent<T, V>(T mazeView, V content, int mazeViewTpye) where T : MonoBehaviour, IMazeContent where V : BaseVO {
		ChangeView(mazeViewTpye);
		mazeView.SetContent(content);
		UpdateTopBarItemCount();
	}

	public void UpdateTopBarItemCount() {
		topbar.UpdataItemCount();
	}

	public void AddTopBarItem(int count) {
		topbar.AddItemCount(count);
	}
	public void PlayFadeInTween() {
		fadeInTween.gameObject.SetActive(true);
		fadeInTween.Reset();
		fadeInTween.Play(true);
	}
	void Start() {
		topbar.OnBuyItem += BuyMazeItem;
		// The overlay is deactivated when the fade finishes, so PlayFadeInTween reactivates it
		// each time.
		fadeInTween.onFinished = tween => {
			fadeInTween.gameObject.SetActive(false);
		};
	}

	private void ChangeView(int type) {
		if (entranceView != null) {
			entranceView.gameObject.SetActive(type == MazeViewType.Entrance);
		}
		if (roomView != null) {
			roomView.gameObject.SetActive(type == MazeViewType.Room);
		}
		curMazeView = type;
	}

	private T InitMazeView<T>(T prefab) where T : MonoBehaviour {
		T view = default(T);
		view = NGUITools.AddChild(gameObject, prefab.gameObject).GetComponent<T>();
		return view;
	}

	private bool LoadRoom(MazeEntranceVO mazeEntranceVO) {
		if (mazeEntranceVO.room != null) {
			CurMazeType = mazeEntranceVO.room.type;
			curChestId = GetMazeChestId(CurMazeType, mazeEntranceVO);
			topbar.ShowChest(true);
			topbar.SetChestItem(mazeEntranceVO.room.mazeChests);
			topbar.SetChestItemId(curChestId);
			SetMazeContent(mazeEntranceVO.room);
			return true;
		}
		return false;
	}

	private bool CanRoomSelected(int roomType) {
		// Type 1 reads the gold map entry, any other value silver; at least one access is
		// required. Example: silver access 0 blocks type 2.
		int access = roomType == 1 ? mazeEntranceVO.map.gold.access : mazeEntranceVO.map.silver.access;
		return access >= 1;
	}

	private bool HasItemCount(int roomType) {
		int itemId = GetMazeItemId(roomType);
		ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		return itemProxy.GetItemCount(itemId) >= 1;
	}

	private void BuyMazeItem(int itemId) {
		// Buys one item; the VO carries MAZE_MODULE_TOP_BAR_UPDATE, which MazeMediator handles by
		// refreshing the item counts.
		BuyMultiItemMessageVO vo = new BuyMultiItemMessageVO(itemId, 1, MazeMediator.MAZE_MODULE_TOP_BAR_UPDATE);
		ApplicationFacade.Instance.SendNotification("show_buy_multi_item", vo);
	}

	private void MazeSelected(int mazeType) {
		// The type is stored before the access check, so the room view's type changes even when
		// the choice is refused.
		CurMazeType = mazeType;
		if (!CanRoomSelected(mazeType)) {
			ConfirmationVO vo = ConfirmationExtension.GetConfirmationVO("not enough times", null, 1);
			ConfirmationExtension.ShowConfimView(vo);
			return;
		}
		curChestId = GetMazeChestId(CurMazeType, mazeEntranceVO);
		topbar.SetChestItemId(curChestId);
		if (OnMazeTypeSeleceted != null) {
			OnMazeTypeSeleceted(mazeType);
		}
	}

	private bool MazeRoomMoved(int direction) {
		// Without at least one key item of the current type the buy dialog opens and false is
		// returned, so MazeRoom does not start its move animation.
		if (!HasItemCount(CurMazeType)) {
			BuyMazeItem(GetMazeItemId(CurMazeType));
			return false;
		}
		if (OnMazeRoomMove != null) {
			OnMazeRoomMove(direction);
		}
		return true;
	}

	private void Release() {
		mazeEntranceVO = null;
	}

	private int GetMazeItemId(int mazeType) {
		return mazeType == 1 ? goldenItemId : silverItemId;
	}

	private int GetMazeChestId(int mazeType, MazeEntranceVO mazeEntranceVO) {
		if (mazeEntranceVO != null) {
			return mazeType == 1 ? mazeEntranceVO.map.gold.chestId : mazeEntranceVO.map.silver.chestId;
		}
		// With no entrance data the id is -1, which MazeTopBar's icon setter ignores because ids
		// must be positive.
		return -1;
	}

	private void SetRoomMazeType() {
		if (roomView != null) {
			roomView.MazeType = CurMazeType;
		}
	}

	SimpleEventArgs ModuleViewActionHandler(int actionType, SimpleEventArgs args) {
		switch(actionType) {
			case MazeViewAction.MOVE_UP_TOP_BAR:
				bool up;
				// args.data is parsed from its string form; text that is not a boolean leaves the
				// flag false.
				bool.TryParse(args.data.ToString(), out up);
				MoveUpTopBar(up);
				break;
			case MazeViewAction.HIDE_DOOR_AND_DIRECTION:
				bool hide;
				bool.TryParse(args.data.ToString(), out hide);
				roomView.HideDoor(hide);
				break;
			case MazeViewAction.FADE_IN_ANIMATION:
				PlayFadeInTween();
				break;
			case MazeViewAction.GET_CHEST_POSITION:
				// Only this action returns a value; every other action returns null.
				return new SimpleEventArgs( topbar.GetChestIconPos());
		}
		return null;
	}

	private void MoveUpTopBar(bool up) {
		if (topbar != null) {
			topbar.MoveUp(up);
		}
	}
}
