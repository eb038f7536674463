/*
 * Data for the alchemy feature. EntranceVO carries the formula table keyed by string together with
 * the player's items and cards. AlchemyResultVO carries a reward string and a wrapper with the
 * same two fields, and ConvertToEntranceVO turns that wrapper into an EntranceVO. FormularVO
 * parses its comma-separated item strings into BaseItemVO arrays the first time they are read.
 */
using System;
using System.Collections.Generic;

namespace Fenverix.Alchemy.AlchemyVO
{
	public class EntranceVO : BaseVO
	{
		public Dictionary<string, FormularVO> config;
		public PlayerItemVO allMagicCabinIdItemCard;
	}

	public class AlchemyResultVO : BaseVO
	{
		public string reward;
		public ConfigWarppre config;

		public EntranceVO ConvertToEntranceVO ()
		{
			// A result without config gives null, so callers must check before using it as an
			// entrance.
			if (config == null) {
				return null;
			}
			// The new object shares the wrapper's dictionary and item references. Nothing is
			// copied.
			return new EntranceVO ()
			{
				config = config.config,
				allMagicCabinIdItemCard = config.allMagicCabinIdItemCard
			};
		}

		public class ConfigWarppre
		{
			public Dictionary<string, FormularVO> config;
			public PlayerItemVO allMagicCabinIdItemCard;
		}
	}

	public class FormularVO
	{
		public int synthetizeId;
		public string sourceItem;
		public string synthetizeItem;
		public int dailyTimes;
		public int totalNumber;
		public int leftTimes;
		public int leftTotalTimes;

		CommonlyVO.BaseItemVO[] m_sourceItems;
		CommonlyVO.BaseItemVO[] m_productItems;

		public CommonlyVO.BaseItemVO[] SourceItems {
			get {
				// The parse is cached only when it gives a non-null array. sourceItem must be set
				// before the first read, because later changes are not picked up.
				if (m_sourceItems == null) {
					m_sourceItems = ConvertStrongToBasetItemArray (sourceItem);
				}
				return m_sourceItems;
			}
		}

		public CommonlyVO.BaseItemVO[] ProductItems {
			get {
				if (m_productItems == null) {
					m_productItems = ConvertStrongToBasetItemArray (synthetizeItem);
				}
				return m_productItems;
			}
		}

		string[] SplitItemString (string _str)
		{
			// A null or empty string gives null, and that null is what gets handed to
			// ItemHelper.GetBaseItemVos.
			if (string.IsNullOrEmpty (_str)) {
				return null;
			}
			return _str.Split (new char[]{ ',' });
		}

		CommonlyVO.BaseItemVO[] ConvertStrongToBasetItemArray (string _str)
		{
			return ItemHelper.GetBaseItemVos (SplitItemString (_str));
		}
	}

	public class PlayerItemVO
	{
		public Dictionary<string, int> items;
		public Dictionary<string, int> cards;
	}
}
