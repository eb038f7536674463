/*
 * Top bar of the maze screen showing gold and silver key item counts with their icons, and a chest
 * count with its icon. Clicking a key item raises OnBuyItem with that item's id, and the home
 * button sends menu_option_go_home. Item ids come from MazeModuleView; icons reload whenever an id
 * changes or the bar is enabled.
 */
using System;
using UnityEngine;

public class MazeTopBar : MonoBehaviour {
	[SerializeField]
	private GameObject go_chest;
	[SerializeField]
	private UILabel lab_chest;
	[SerializeField]
	private UILabel lab_goldenItem;
	[SerializeField]
	private UILabel lab_silverItem;
	[SerializeField]
	private GameObject go_homeBtn;
	[SerializeField]
	private GameObject go_goldenClicker;
	[SerializeField]
	private GameObject go_silverClicker;
	[SerializeField]
	private OTA_UITexture ota_goldenIcon;
	[SerializeField]
	private OTA_UITexture ota_silverIcon;
	[SerializeField]
	private OTA_UITexture ota_chestIcon;
	[SerializeField]
	private TweenPosition tween_fadeOut;

	public event Action<int> OnBuyItem;

	private int goldItemid;
	private int silverItemId;
	private int chestItemId;

	void Start() {
		UIEventListener.Get(go_homeBtn).onClick = delegate(GameObject go) {
			ApplicationFacade.Instance.SendNotification("menu_option_go_home");
		};
		UIEventListener.Get(go_goldenClicker).onClick = delegate(GameObject go) {
			if (OnBuyItem != null) {
				OnBuyItem(goldItemid);
			}
		};
		UIEventListener.Get(go_silverClicker).onClick = delegate(GameObject go) {
			if (OnBuyItem != null) {
				OnBuyItem(silverItemId);
			}
		};
	}

	void OnEnable() {
		SetItemIcon();
	}

	public Vector2 GetChestIconPos() {
		// The world position is returned, with z dropped by the conversion to Vector2.
		return ota_chestIcon.transform.position;
	}

	public void ShowChest(bool show) {
		go_chest.SetActive(show);
	}

	public void SetChestItem(int chestCount) {
		lab_chest.text = chestCount.ToString();
	}

	public void SetChestItemId(int chestItemId) {
		this.chestItemId = chestItemId;
		SetItemIcon();
	}

	public void SetItemId(int goldenItemId, int silverItemId) {
		this.goldItemid = goldenItemId;
		this.silverItemId = silverItemId;
		SetItemIcon();
	}

	public void AddItemCount(int count) {
		int itemCount;
		// Adds to the chest label's number; text that fails to parse counts as 0, so 3 plus 2
		// shows 5.
		int.TryParse(lab_chest.text, out itemCount);
		itemCount += count;
		lab_chest.text = itemCount.ToString();
	}

	public void UpdataItemCount() {
		ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
		int golden, silver;
		// Without an ItemProxy both counts show 0.
		if (itemProxy != null) {
			golden = itemProxy.GetItemCount (goldItemid);
			silver = itemProxy.GetItemCount (silverItemId);
		}else {
			golden = silver = 0;
		}
		SetGold(golden);
		SetSilver(silver);
	}

	public void SetGold(int chestCount) {
		lab_goldenItem.text = chestCount.ToString();
	}

	public void SetSilver(int chestCount) {
		lab_silverItem.text = chestCount.ToString();
	}

	private void SetItemIcon() {
		SetItemIcon(goldItemid, ota_goldenIcon);
		SetItemIcon(silverItemId, ota_silverIcon);
		SetItemIcon(chestItemId, ota_chestIcon);
	}

	private void SetItemIcon(int itemId, OTA_UITexture ota_icon) {
		// Ids of zero or less, such as the -1 chest id, leave the icon as it was.
		if (itemId <= 0 || ota_icon == null) {
			return;
		}
		if (ResourcePathConfig.IsOTAItem(itemId)) {
			string path = ResourcePathConfig.GetItemIcon(itemId);
			ota_icon.gameObject.SetActive(true);
			ota_icon.SetMiscRes(path);
		} else {
			// Other items load through the EXT_UITexture on the same object using the
			// TextureManager path.
			EXT_UITexture ext_icon = ota_icon.GetComponent<EXT_UITexture>();
			ext_icon.setTexturePath(TextureManager.Instance.GetItemPath(itemId.ToString()));
			ext_icon.gameObject.SetActive(true);
		}
	}

	public void MoveUp(bool up = true) {
		// Raising restarts the tween from its start; lowering plays it in reverse from its current
		// state.
		if (up) {
			tween_fadeOut.ResetToBegin();
		}
		tween_fadeOut.Play(up);
	}
}
