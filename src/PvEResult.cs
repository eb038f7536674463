/*
 * Lays out the PvE battle result screen from a PVEInfoVO. It shows up to four result rows
 * (experience, gold, summon, then a city event item and a tap score item) and up to three dropped
 * reward items. Rows and reward slots are created on the first SetContent and reused, shown or
 * hidden, on later calls. Row spacing depends on whether the score row shows. Enabling registers
 * Close as the back-key response, and Close asks the mediator to finish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PvEResult : MonoBehaviour {
	public PVEResultItem resultItemPrefab;
	public LevelUpRewardItem rewardItemPrefab;
	public GameObject resultItemRoot;
	public GameObject rewardItemRoot;
	public UILabel NoRewardDescLabel;
	private List<PVEResultItem> resultItemList;
	private List<LevelUpRewardItem> rewardItemList;
	private string[] victoryTitles;
	private string[] defeatTitles;
	private string[] victoryDescriptions;
	private string[] defeatDescriptions;
	private string[] spriteNames;
	/// <summary>
	/// Awake overwrites these inspector values with 120, 85 and 100.
	/// </summary>
	public int ResultItemRowSpace3;
	public int ResultItemRowSpace4;
	public int RewardItemSpace;
	private int rowSpace;
	public GameObject bottomBar;
	private bool bBackForAndroid = false;

	public void Awake() {
		this.victoryTitles = new String[3] { "pve.result.victory", "pve.result.gold", "pve.result.summon" };
		this.defeatTitles = new String[3] { "pve.result.defeated", "pve.result.gold", "pve.result.summon" };
		this.spriteNames = new String[3] { "common_icon_exp", "common_icon_gold_b", "common_icon_fp_b" };
		this.victoryDescriptions = new String[3] { "pve.result.victorydesc", "pve.result.golddesc", "pve.result.summondesc" };
		this.defeatDescriptions = new String[3] { "pve.result.defeatdesc", "pve.result.golddesc", "pve.result.summondesc" };
		this.ResultItemRowSpace3 = 120;
		this.ResultItemRowSpace4 = 85;
		this.RewardItemSpace = 100;
	}

	// Use this for initialization
	public void Start () {	}

	public void SetContent(PVEInfoVO vo) {
		// counts always has three entries; the length stored in count is replaced below.
		int[] counts = this.retrieveCounts(vo);
		int count = counts.Length;
		// When the score row shows, four rows use the tighter 85 spacing instead of 120.
		this.rowSpace = this.ResultItemRowSpace3;
		if (vo.showClick) {
			this.rowSpace = this.ResultItemRowSpace4;
		}
		if (this.resultItemList == null) {
			this.resultItemList = new List<PVEResultItem>();
			for (int i = 0; i < 4; i++) {	//4 rows
				PVEResultItem item = GameObject.Instantiate(this.resultItemPrefab) as PVEResultItem;
				item.transform.parent = this.resultItemRoot.transform;
				item.transform.localPosition = new Vector3(0, -i * this.rowSpace, -1);
				item.transform.localScale = new Vector3 (1, 1, 1);
				this.resultItemList.Add(item);
			}
		}
		// A city boss or a city event reward limits the standard rows to two, experience and gold,
		// which leaves row 2 for the city event item.
		bool showCityEvent = (vo.battle.boss.type == "city") || (vo.rewards!=null && vo.rewards.extraCityEvent!=null);
		if (showCityEvent) {
			count = 2;
		} else {
			count = 3;
		}
		for (int i=0;i<count;i++) {
			PVEResultItem.PVEResultItemDataStruct data = new PVEResultItem.PVEResultItemDataStruct();
			// A winner of "self" picks the victory text; any other value picks the defeat text.
			data.Title = DataStr.getString(vo.battle.winner == "self" ? this.victoryTitles[i] : this.defeatTitles[i]);
			data.Description = DataStr.getString(vo.battle.winner == "self" ? this.victoryDescriptions[i] : this.defeatDescriptions[i]);
			data.Count = counts[i];
			data.SpriteName = this.spriteNames[i];
			resultItemList[i].gameObject.SetActive(true);
			this.resultItemList[i].SetContent(data);
		}
		if (showCityEvent) {
			// The city event row is written at index count, which is 2 here. A city boss with no
			// extra city event hides that row.
			if (vo.rewards!=null && vo.rewards.extraCityEvent != null) {
				PVEResultItem.PVEResultItemDataStruct data = new PVEResultItem.PVEResultItemDataStruct();

				// descriptions
				string itemName = string.Empty;
				string itemFunction = string.Empty;
				string textureName = string.Empty;
				int itemId = vo.rewards.extraCityEvent.id;
				ResourcePathConfig.ItemPathConfig(ItemType.ITEM_TYPE_CARD, itemId, ref itemName, ref itemFunction, ref textureName);
				if (ResourcePathConfig.IsOTAItem(itemId)) {
					data.OTATextureName = textureName;
				} else {
					data.SpriteName = textureName;
				}

				data.Title = itemName;
				data.Description = itemFunction;
				data.Count = vo.rewards.extraCityEvent.count;
				resultItemList[count].gameObject.SetActive(true);
				this.resultItemList[count].SetContent(data);
			} else {
				resultItemList[2].gameObject.SetActive(false);
			}
		}

		// SCORE ITEM
		if (vo.showClick) {
			PVEResultItem.PVEResultItemDataStruct data = new PVEResultItem.PVEResultItemDataStruct();

			// descriptions
			string itemName = string.Empty;
			string itemFunction = string.Empty;
			string textureName = string.Empty;
			// The score row takes its item id and count from submitPointsRet. Its description
			// combines DotsController.points with the server's skill total.
			int itemId = vo.submitPointsRet.scoreItemId;
			ResourcePathConfig.ItemPathConfig(ItemType.ITEM_TYPE_CARD, itemId, ref itemName, ref itemFunction, ref textureName);
			if (ResourcePathConfig.IsOTAItem(itemId)) {
				data.OTATextureName = textureName;
			} else {
				data.SpriteName = textureName;
			}
			data.Title = string.Empty;
			data.Description = DataStr.getString("newcombat.result.desc", DotsController.points, vo.submitPointsRet.skillTotalCount);
			data.Count = vo.submitPointsRet.scoreItemCount;
			resultItemList[3].gameObject.SetActive(true);
			this.resultItemList[3].SetContent(data);
		} else if (resultItemList.Count > 3) {
			resultItemList[3].gameObject.SetActive(false);
		}

		if (this.rewardItemList == null) {
			this.rewardItemList = new List<LevelUpRewardItem>();
			for (int i=0;i<3;i++) {	//3 items
				LevelUpRewardItem item = GameObject.Instantiate(this.rewardItemPrefab) as LevelUpRewardItem;
				item.transform.parent = this.rewardItemRoot.transform;
				item.transform.localPosition = new Vector3(i*this.RewardItemSpace, 0, -1);
				item.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				this.rewardItemList.Add(item);
			}
		}
		// At most three drop entries come back, matching the three slots. Unused slots are hidden,
		// and the no-reward label shows when nothing dropped.
		List<LevelUpRewardItem.LevelUpRewardItemDataStruct> dataList = this.retrieveRewardItem(vo);
		for (int i=0;i<3;i++) {	//3 items
			if (i < dataList.Count) {
				this.rewardItemList[i].gameObject.SetActive(true);
				this.rewardItemList[i].SetContent(dataList[i]);
			} else {
				this.rewardItemList[i].gameObject.SetActive(false);
			}
		}
		this.NoRewardDescLabel.gameObject.SetActive(dataList.Count == 0);
		// The bottom bar is hidden while DServerConnection.enableFTEServer is set.
		this.bottomBar.SetActive(!DServerConnection.enableFTEServer);
		// Positions are reapplied on every call because rowSpace may differ from the spacing used
		// when the rows were created.
		for (int i=0;i<4;i++) {	//4 rows
			this.resultItemList[i].gameObject.transform.localPosition = new Vector3(0, -i * this.rowSpace, -1);
			if (i < 3) {	//3 items
				this.rewardItemList[i].gameObject.transform.localPosition = new Vector3(i * this.RewardItemSpace, 0, -1);
			}
		}
	}
	
	public void OnHomeClick() {
		ApplicationFacade.Instance.SendNotification("menu_option_go_home");
	}

	// Update is called once per frame
	void Update () {	}
	
	private int[] retrieveCounts(PVEInfoVO vo) {
		int[] ret = new int[3];
		if (vo.rewards != null) {
			// Experience is expTo minus expFrom; for example 100 to 250 gives 150. With no
			// rewards, all three counts stay 0.
			ret[0] = vo.rewards.expTo - vo.rewards.expFrom;
			ret[1] = vo.rewards.gold;
			ret[2] = vo.rewards.fp;
		}
		return ret;
	}
	
	private List<LevelUpRewardItem.LevelUpRewardItemDataStruct> retrieveRewardItem(PVEInfoVO vo) {
		List<LevelUpRewardItem.LevelUpRewardItemDataStruct> ret = new List<LevelUpRewardItem.LevelUpRewardItemDataStruct>();
		if (vo.rewards != null && vo.rewards.drop != null && vo.rewards.drop.itemList != null) {
			foreach (KeyValuePair<string, int> kv in vo.rewards.drop.itemList) {
				LevelUpRewardItem.LevelUpRewardItemDataStruct data = new LevelUpRewardItem.LevelUpRewardItemDataStruct();
				data.texname = TextureManager.Instance.GetItemPath(kv.Key);
				data.count = kv.Value.ToString();
				int itemId = 0;
				// A key that is not an integer leaves itemId at 0.
				Int32.TryParse(kv.Key, out itemId);
				data.itemId = itemId;
				data.type = (int)ItemType.ITEM_TYPE_CARD;
				ret.Add(data);
				// Stops after three entries; which three depends on itemList's enumeration order.
				if (ret.Count >= 3) {
					break;
				}
			}
		}
		return ret;
	}
	
	private void OnEnable() {
		// The flag keeps the back-key response registered only once per enable, and lets OnDisable
		// remove only what was registered.
		if (!this.bBackForAndroid) {
			EscapeResponseManager.RegisterResponse(base.gameObject, "Close", 1);
			this.bBackForAndroid = true;
		}
	}
	
	private void OnDisable() {
		if (this.bBackForAndroid) {
			EscapeResponseManager.UnRegisterResponse(base.gameObject);
			this.bBackForAndroid = false;
		}
	}
	
	public void Close() {
		ApplicationFacade.Instance.SendNotification("menu_option_pve_result_ok");
	}

	public void OnBecomeForeground() {
		if (this.resultItemList != null) {
			for (int i=0;i<this.resultItemList.Count;i++) {
				if (this.resultItemList[i] != null) {
					this.resultItemList[i].OnBecomeForeground();
				}
			}
		}
	}
}
