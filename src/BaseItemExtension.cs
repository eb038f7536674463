/*
 * Returns an item value object's display name, read from its card-deck or item record by kind.
 */
using UnityEngine;
using CommonlyVO;

public static class BaseItemExtension{

	public static string GetName(this BaseItemVO _vo)
	{
		string _name = null;
		if (_vo.IsCard) {
			_name = _vo.GetCardDeckItemVO().Name;
		}
		else if (_vo.IsItem)
		{
			_name = _vo.GetItemVO().itemName;
		}
		else if (_vo.IsEquipment)
		{
			
		}

		return _name;
	}
}
