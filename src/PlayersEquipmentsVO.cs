using System.Collections.Generic;

/**
 * Answer of the equipment services (getEquips, upPartyEquip, resolveEquip): the player's equipment,
 * the class played and its torch attributes, and the materials owned. Also sorts and filters equipment lists.
 */
public class PlayersEquipmentsVO : BaseVO
{
	public enum EquipmentSortKey
	{
		ESK_Null = 0,
		/** the equipment of the class played first */
		ESK_Class = 1,
		ESK_Star = 2,
		ESK_Level = 3,
	}

	public enum EquipmentFilterKey
	{
		/** whether the equipment is worn */
		EFK_Fitted,
	}

	public enum RelationalOperation
	{
		Equal,
	}

	/** keeps the equipment whose Key value relates to CompareTarget by Relation; a null target stands for the key's default (not worn) */
	public struct EquipmentFilterStruct
	{
		public EquipmentFilterKey Key;
		public object CompareTarget;
		public RelationalOperation Relation;
	}

	public EquipmentData[] equips;
	/** the class played */
	public int PlayerClass;
	/** the torch attributes of the class played */
	public EquipmentSacrifyBaseVO classAttr;
	/** materials owned, -1 when the answer does not send them */
	public int RawMaterialA = -1;
	public int RawMaterialB = -1;
	/** materials a resolve gave (set by EquipmentProxy) */
	public int ResolveGotMaterialA;
	public int ResolveGotMaterialB;

	public void fixData()
	{
		if (equips == null)
		{
			equips = new EquipmentData[0];
		}
		foreach (EquipmentData equip in equips)
		{
			equip.fixData();
		}
	}

	/** takes the equipment and materials left after a resolve */
	public void ResolveEquipment(PlayersEquipmentsVO vo)
	{
		if (vo.equips != null)
		{
			equips = vo.equips;
		}
		RawMaterialA = vo.RawMaterialA;
		RawMaterialB = vo.RawMaterialB;
	}

	/** wears (or takes off) the item; wearing it takes off the other item of its part */
	public void SetFittedEquipment(EquipmentData item, bool fit = true)
	{
		if (equips != null)
		{
			foreach (EquipmentData equip in equips)
			{
				if (equip == item || (item.gid > 0 && equip.gid == item.gid))
				{
					equip.SetFit(fit);
				}
				else if (fit && equip.part == item.part && equip.IsFitted(PlayerClass))
				{
					equip.SetFit(false);
				}
			}
		}
		item.SetFit(fit);
	}

	public static List<EquipmentData> Filter(EquipmentData[] source, params EquipmentFilterStruct[] filters)
	{
		List<EquipmentData> result = new List<EquipmentData>();
		if (source == null)
		{
			return result;
		}
		foreach (EquipmentData equip in source)
		{
			bool keep = true;
			foreach (EquipmentFilterStruct filter in filters)
			{
				object value = null;
				object target = filter.CompareTarget;
				switch (filter.Key)
				{
				case EquipmentFilterKey.EFK_Fitted:
					value = equip.fitted;
					target = target ?? false;
					break;
				}
				if (filter.Relation == RelationalOperation.Equal && !Equals(value, target))
				{
					keep = false;
					break;
				}
			}
			if (keep)
			{
				result.Add(equip);
			}
		}
		return result;
	}

	/** sorts by the keys in order (stable); isAsc orders stars and levels from low to high */
	public static void Sort(bool isAsc, List<EquipmentData> data, EquipmentSortKey[] keys)
	{
		if (data == null || data.Count < 2)
		{
			return;
		}
		List<EquipmentData> order = new List<EquipmentData>(data);
		data.Sort((EquipmentData lh, EquipmentData rh) =>
		{
			foreach (EquipmentSortKey key in keys)
			{
				int result = 0;
				switch (key)
				{
				case EquipmentSortKey.ESK_Class:
					result = rh.belongsToCurrentClass.CompareTo(lh.belongsToCurrentClass);
					break;
				case EquipmentSortKey.ESK_Star:
					result = isAsc ? lh.star.CompareTo(rh.star) : rh.star.CompareTo(lh.star);
					break;
				case EquipmentSortKey.ESK_Level:
					result = isAsc ? lh.level.CompareTo(rh.level) : rh.level.CompareTo(lh.level);
					break;
				}
				if (result != 0)
				{
					return result;
				}
			}
			return order.IndexOf(lh).CompareTo(order.IndexOf(rh));
		});
	}
}
