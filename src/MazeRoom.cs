/*
 * Shows one maze room: direction buttons for the exits the server reports, background and door
 * textures chosen by MazeType, and an event manager that runs the room's event. A click asks
 * OnDirectionSelect for approval, then starts the move animation and disables the button colliders
 * until the next room's event has run. Room data that arrives during the animation is held until
 * the animation finishes.
 */
using System;
using System.Text;
using UnityEngine;
public class MazeRoom : MonoBehaviour, IMazeContent {
	[SerializeField]
	private GameObject[] arr_directions = null;
	[SerializeField]
	private OTA_UITexture ota_maps = null;
	[SerializeField]
	private OTA_UITexture ota_centerDorr;
	[SerializeField]
	private OTA_UITexture[] ota_sideDoors;
	[SerializeField]
	private MazeEventManager emPrefab;
	[SerializeField]
	private TweenAlpha tween_move;

	public event Func<int, bool> OnDirectionSelect;
	public event Action OnMoveAnimFinished;
	public event Func<int, SimpleEventArgs, SimpleEventArgs> ModuleViewAction;

	public int MazeType {
		get;
		set;
	}

	private SimpleEventArgs mazeEventArgs = null;
	private int[] curAvailable;
	private bool inMove;
	private MazeEventManager mazeEventManager;

	/// <summary>
	/// Seconds before the scheduled StopMove call; GetInMazeRoom cancels it when the next room is
	/// applied.
	/// </summary>
	private readonly int ResponseTimeOut = 10;

	private class DirectionType {
		public const int directOffset = 1;
	}

	public void SetContent(BaseVO vo) {
		if (inMove) {
			// Only the latest deferred room is kept, since assignment replaces any earlier pending
			// handler.
			OnMoveAnimFinished = delegate () {
				GetInMazeRoom(vo as MazeRoomVO);
			};
			return;
		}
		GetInMazeRoom(vo as MazeRoomVO);
	}

	public void HideDoor(bool hide) {
		if (hide) {
			ShowDirectionBtn(false);
		} else {
			DirectionActive(curAvailable);
		}
	}

	private void GetInMazeRoom(MazeRoomVO mazeRoomVO) {
		CancelInvoke("StopMove");
		curAvailable = mazeRoomVO.available;
		DirectionActive(curAvailable);
		MoveEff(false);
		MazeEventDispatch(mazeRoomVO.mazeEvent, mazeRoomVO.drop);
	}

	void Start() {
		tween_move.onFinished = MapTexAnimFinished;
		RegisterDirectionClick();
	}

	/// <summary>
	/// Runs each time the room becomes enabled, so the door textures follow the MazeType set before
	/// activation.
	/// </summary>
	void OnEnable() {
		MainContainer.SetBackground("Bg/bg_ota");
		RefreshBgTex();
	}

	private void RegisterDirectionClick() {
		for (int i = 0 ; i < arr_directions.Length ; i++) {
			// Copy of the loop index so each click handler keeps its own button index.
			int j = i;
			UIEventListener.Get(arr_directions[i]).onClick = delegate(GameObject go) {
				Move(j);
			};
		}
	}

	private void Move(int direction) {
		// Button indexes start at 0 and server directions at 1: the third button sends direction
		// 3.
		if (OnDirectionSelect != null && OnDirectionSelect(direction + DirectionType.directOffset)) {
			MoveEff(true);
			DisableAllBtn();
			inMove = true;
			Invoke("StopMove", ResponseTimeOut);
		}
	}

	private void MoveEff(bool move) {
		PlayMapTexAnim(move);
	}

	private void MapTexAnimFinished(UITweener sender) {
		inMove = false;
		if (OnMoveAnimFinished != null) {
			OnMoveAnimFinished();
			OnMoveAnimFinished = null;
		}
	}

	private void MazeEventDispatch(int eventId, DropVO dropVO) {
		if (mazeEventArgs == null) {
			mazeEventArgs = new SimpleEventArgs(null);
		}
		mazeEventArgs.data = dropVO;
		if (mazeEventManager == null) {
			mazeEventManager = NGUITools.AddChild(gameObject, emPrefab.gameObject).GetComponent<MazeEventManager>();
			mazeEventManager.transform.localPosition += Vector3.back * 100;
			// Adds the handlers ModuleViewAction holds at this moment; handlers attached to it
			// later do not reach the manager.
			mazeEventManager.ViewAction += ModuleViewAction;
		}
		// Once the event has run, the callback restores the colliders for the current exits.
		mazeEventManager.ExcuteMazeEvent(eventId, mazeEventArgs, EnableMoveBtnAsCache);
	}

	private void ShowDirectionBtn(bool show = true) {
		if (arr_directions == null || arr_directions.Length < 1) {
			return;
		}
		foreach (GameObject arr_direction in arr_directions) {
			arr_direction.SetActive(show);
		}
	}

	private void PlayMapTexAnim(bool play) {
		tween_move.gameObject.SetActive(true);
		if (play) {
			tween_move.ResetToBegin();
			tween_move.Play(true);
		} else {
			tween_move.Play(false);
		}
	}

	private void DirectionActive(int[] direct) {
		ShowDirectionBtn(false);
		if (direct == null) {
			return;
		}
		int index = -1;
		for (int i = 0 ; i < direct.Length; i++) {
			// Example: available {1, 3} activates buttons 0 and 2; values beyond the button count
			// are skipped.
			index = direct[i] - 1;
			if (index < arr_directions.Length) {
				arr_directions[index].SetActive(true);
			}
		}
	}

	private void EnableMoveBtnAsCache() {
		EnableMoveBtn(curAvailable);
	}

	private void RefreshBgTex() {
		string bgFileName = "Maze_Room";
		ota_maps.SetMiscRes(bgFileName);

		string doorFileName = "Maze_Door_";
		string gold = "Gold_";
		string silver = "Silver_";
		string center = "Center";
		string side = "Side";

		StringBuilder doorPath = new StringBuilder(doorFileName);
		// Type 1 gives Maze_Door_Gold_Center and Maze_Door_Gold_Side, any other type the Silver
		// names.
		doorPath.Append((MazeType == 1 ? gold : silver));
		doorPath.Append(center);
		ota_centerDorr.SetMiscRes(doorPath.ToString());
		doorPath.Replace(center, side);
		foreach (var item in ota_sideDoors) {
			item.SetMiscRes(doorPath.ToString());
		}
	}

	private void DisableAllBtn() {
		foreach (var item in arr_directions) {
			item.GetComponent<BoxCollider>().enabled = false;
		}
	}

	private void EnableMoveBtn(int[] direct) {
		if (direct == null) {
			return;
		}
		DisableAllBtn();
		int index = -1;
		for (int i = 0 ; i < direct.Length; i++) {
			// Each available value is expected to be between 1 and the button count.
			index = direct[i] - 1;
			arr_directions[index].GetComponent<BoxCollider>().enabled = true;
		}
	}
}
