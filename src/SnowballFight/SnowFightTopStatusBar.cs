/*
 * Unity status bar that shows the level title, plus owned counts and icons for two items set
 * through WeaponCostId and SweepCostId. Refresh reads the counts from the ItemProxy held by
 * ApplicationFacade and loads the icons through ResourcePathConfig, so both ids must be set before
 * it runs. Clicking either item sends a "show_buy_multi_item" notification carrying that item's
 * id.
 */
namespace SnowballFight
{
	using UnityEngine;

	/// <summary>
	/// Snow fight top status bar.
	/// </summary>
	public class SnowFightTopStatusBar : MonoBehaviour
	{
		[SerializeField]
		private UILabel lab_title;

		[SerializeField]
		private OTA_UITexture ota_weapon;

		[SerializeField]
		private OTA_UITexture ota_sweep;

		[SerializeField]
		private UILabel lab_weapon,
						lab_sweep;

		public int WeaponCostId{ get; set; }
		public int SweepCostId{ get; set;}

		/// <summary>
		/// Sets the level.
		/// </summary>
		/// <param name="level">Level.</param>
		public void SetLevel(int level)
		{
			// The localized "snowfight.map.level" string is formatted with the level number.
			lab_title.text = DataStr.getString("snowfight.map.level", level);
		}

		/// <summary>
		/// Refresh this instance.
		/// </summary>
		public void Refresh()
		{
			RefreshItem();
			RefreshItemIcon();
		}

		/// <summary>
		/// Refreshs the item.
		/// </summary>
		public void RefreshItem()
		{
			ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;

			// The FindItem results are read directly, so each id must resolve to an item the proxy
			// knows.
			int weapon = itemProxy.FindItem(WeaponCostId).itemCount;
			int sweep = itemProxy.FindItem(SweepCostId).itemCount;

			lab_weapon.text = weapon.ToString();
			lab_sweep.text = sweep.ToString();
		}
		
		private void RefreshItemIcon()
		{
			string weaponicon = ResourcePathConfig.GetItemIcon(WeaponCostId);
			string sweepicon = ResourcePathConfig.GetItemIcon(SweepCostId);

			ota_weapon.SetMiscRes(weaponicon,false);
			ota_sweep.SetMiscRes(sweepicon,false);
		}

		private void SweepClickHandler()
		{
			ItemClickHandler(SweepCostId);
		}

		private void WeaponClickHandler()
		{
			ItemClickHandler(WeaponCostId);
		}

		private void ItemClickHandler(int itemId)
		{
			// Both click handlers share this path and differ only in which id goes into the
			// message.
			BuyMultiItemMessageVO vo = new BuyMultiItemMessageVO(itemId);
			ApplicationFacade.Instance.SendNotification("show_buy_multi_item",vo);
		}
	}
}
