using UnityEngine;
using PrideRo;

/**
 * The castle's defense items (wall, gate, troops) in the castle view: to upgrade them in peace, to watch
 * them during an attack on the player's own castle, or to attack them in an enemy castle; while a combat
 * lasts it counts down and calls timeupHandler when the combat ends.
 */
public class CastleUpgradeCombatView : CastleBaseView
{
	public delegate void Dele_TimeUpHandler(int castleid);
	public Dele_TimeUpHandler timeupHandler;
	public CastleEnterStateView enterStateView;

	/** by CastleDefenseItemView.DefenseItemType - 1 */
	public CastleDefenseItemView[] defenseItems;
	public GameObject combatTimeObj;
	public UILabel combatTimeLabel;
	/** shown after a failed attack, while the castle recovers */
	public GameObject failedNotice;

	private CastleInfoVO data;
	private float combatEndTime;
	private bool counting = false;

	public void ShowUpgradeView(CastleInfoVO vo)
	{
		ShowItems(vo, 0);
	}

	public void ShowMyselfCombatStatusView(CastleInfoVO vo)
	{
		ShowItems(vo, 1);
	}

	public void ShowCombatView(CastleInfoVO vo)
	{
		ShowItems(vo, 2);
	}

	/** mode 0: upgrade, 1: own castle under attack, 2: attacking */
	private void ShowItems(CastleInfoVO vo, int mode)
	{
		ShowView(vo);
		data = vo;
		failedNotice.SetActive(false);

		for (int i = 0; i < defenseItems.Length; i++)
		{
			if (vo.defenseVo == null || vo.defenseVo.itemVO == null || i >= vo.defenseVo.itemVO.Length)
			{
				defenseItems[i].SetDisable();
			}
			else if (mode == 0)
			{
				defenseItems[i].SetUpgradeContent(vo.defenseVo.itemVO[i]);
			}
			else if (mode == 1)
			{
				defenseItems[i].SetMyselfAttackContent(vo.defenseVo.itemVO[i]);
			}
			else
			{
				defenseItems[i].SetCombatContent(vo.defenseVo.itemVO[i]);
			}
		}

		counting = mode != 0 && vo.nextStatusLeftSecs > 0;
		combatEndTime = Time.realtimeSinceStartup + vo.nextStatusLeftSecs;
		combatTimeObj.SetActive(counting);
		UpdateCombatTime();
	}

	void Update()
	{
		UpdateCombatTime();
	}

	private void UpdateCombatTime()
	{
		if (!counting)
		{
			return;
		}
		float leftTime = combatEndTime - Time.realtimeSinceStartup;
		if (leftTime < 0.01f)
		{
			counting = false;
			combatTimeObj.SetActive(false);
			if (timeupHandler != null)
			{
				timeupHandler(data.castleId);
			}
			return;
		}
		combatTimeLabel.text = Utils.FormatDowncountByHour((int)leftTime);
	}

	public override void DisableView()
	{
		base.DisableView();
		counting = false;
		failedNotice.SetActive(false);
	}

	public void ShowFailedNotice()
	{
		failedNotice.SetActive(true);
	}
}
