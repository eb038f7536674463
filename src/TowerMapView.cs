using UnityEngine;

/**
 * The boss tower's map: one TowerFloor per floor of the TowerMapVO (bottom to top), the player's avatar
 * at the current floor, the floor info window, the claimed rewards dialog, the top bar and the key list.
 * TowerInfo reads the map of the one open view through instance.
 */
public class TowerMapView : MonoBehaviour
{
	public static TowerMapView instance;

	public TowerMapVO d;

	public TowerMapTopBar topBar;
	public TowerMapKeyList keyList;

	public TowerFloor[] floors;
	/** scrolled to bring a floor to the middle of the screen (TowerMapBg follows it) */
	public GameObject mapRoot;
	public GameObject avatar;
	public TowerInfo towerInfo;
	public BossTowerMapRewardDialog rewardDialog;
	public UITweener[] cloudTweens;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/** focus: scroll to the floor the player should play next */
	public void setContent(TowerMapVO map, bool focus)
	{
		d = map;
		RefreshFloors();
		UpdateAvatarPosition();

		if (focus && d.floors != null && d.floors.Length > 0)
		{
			int index = d.getFocusIndex();
			if (index < floors.Length)
			{
				Vector3 pos = mapRoot.transform.localPosition;
				pos.y = -floors[index].transform.localPosition.y;
				mapRoot.transform.localPosition = pos;
			}
		}
	}

	void RefreshFloors()
	{
		for (int i = 0; i < floors.Length; i++)
		{
			floors[i].setContent(d != null && d.floors != null && i < d.floors.Length ? d.floors[i] : null);
		}
	}

	TowerFloor FindFloor(int floorId)
	{
		foreach (TowerFloor floor in floors)
		{
			if (floor.d != null && floor.d.floorId == floorId)
			{
				return floor;
			}
		}
		return null;
	}

	/** puts the avatar at the floor the player is on (hidden when on none) */
	public void UpdateAvatarPosition()
	{
		TowerFloor current = d == null ? null : FindFloor(d.currentFloorId);
		avatar.SetActive(current != null);
		if (current != null)
		{
			Vector3 pos = avatar.transform.localPosition;
			pos.y = current.transform.localPosition.y;
			avatar.transform.localPosition = pos;
		}
	}

	public void playCloudAnim()
	{
		foreach (UITweener tween in cloudTweens)
		{
			tween.ResetToBegin();
			tween.Play(true);
		}
	}

	public void showFloor(FloorNode floor)
	{
		towerInfo.gameObject.SetActive(true);
		towerInfo.setContent(floor);
	}

	/** a reward floor was clicked: claim it (setFloorClaimed follows the server's answer) */
	public void showReward(FloorNode floor)
	{
		TowerMapProxy proxy = ApplicationFacade.Instance.RetrieveProxy(TowerMapProxy.NAME) as TowerMapProxy;
		proxy.claimReward(floor.floorId);
	}

	/** opens the chest of the floor and shows what it gave */
	public void setFloorClaimed(int floorId)
	{
		FloorNode node = d == null ? null : d.findFloorNodeByFloorId(floorId);
		if (node == null)
		{
			return;
		}
		node.claimed = 1;
		TowerFloor floor = FindFloor(floorId);
		if (floor != null)
		{
			floor.setContent(node);
		}
		rewardDialog.setRewards(node.rewards);
		rewardDialog.show(true);
	}

	public void showHelp()
	{
		ApplicationFacade.Instance.SendNotification("module_feature_help", HelpPages.HELP_TYPE.BOSS_TOWER);
	}

	/** a floor was beaten: its stars, the floor the player is on now and the floors it unlocks */
	public void updateDoor(TowerMapUpdateDoorVO vo)
	{
		if (d == null)
		{
			return;
		}
		FloorNode node = d.findFloorNodeByFloorId(vo.floorId);
		if (node != null)
		{
			node.star = vo.star;
		}
		if (vo.unlockFloorIds != null)
		{
			foreach (int id in vo.unlockFloorIds)
			{
				FloorNode unlocked = d.findFloorNodeByFloorId(id);
				if (unlocked != null)
				{
					unlocked.locked = 0;
				}
			}
		}
		d.currentFloorId = vo.currentId;
		d.fixData();
		RefreshFloors();
		UpdateAvatarPosition();
	}

	/** marks the floor the player has entered */
	public void updateSword(int floorId)
	{
		foreach (TowerFloor floor in floors)
		{
			floor.sword.SetActive(floor.d != null && floor.d.floorId == floorId);
		}
	}
}
