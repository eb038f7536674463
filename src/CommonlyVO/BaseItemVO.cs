namespace CommonlyVO
{
	/**
	 * One reward or cost entry: what kind of thing (type, see GDS_TYPE), which one (subtype: the item,
	 * card or player-info id), an extra kind (specialType, e.g. an item's quality) and how many.
	 * Written in configs as "{type}_{subtype}:{count}" or "{type}_{subtype}:{specialType}:{count}" (see ItemHelper).
	 */
	public class BaseItemVO
	{
		public int type;
		public int subtype;
		public int specialType;
		public int count;

		/** the id of the item / card / player-info field */
		public int Id
		{
			get { return subtype; }
		}

		public bool IsItem
		{
			get { return type == GDS_TYPE.T_ITEM; }
		}

		public bool IsCard
		{
			get { return type == GDS_TYPE.T_CARD; }
		}

		public bool IsPlayerInfo
		{
			get { return type == GDS_TYPE.T_PLAYERINFO; }
		}

		public bool IsEquipment
		{
			get { return type == GDS_TYPE.T_EQUIPMENT; }
		}

		/**
		 * A fresh DeckItemVO of the card this entry stands for (from the card data), null if it is no card.
		 */
		public DeckItemVO GetCardDeckItemVO()
		{
			return IsCard ? GDSProxy.Instance.gds_GetDeckItemVO(subtype) : null;
		}

		/**
		 * The configuration of the item with this id, null if there is none.
		 */
		public ItemVO GetItemVO()
		{
			ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
			return itemProxy == null ? null : itemProxy.FindItem(subtype);
		}

		public BaseItemVO Copy()
		{
			return (BaseItemVO)MemberwiseClone();
		}
	}
}
