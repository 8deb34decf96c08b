namespace InterMsg
{
	/// <summary>
	/// The definition of an item type (Global.mInterClient.mItemDesp2, keyed by type id), and the
	/// rules on type ids and bag positions. The kind of an item is its type id / 10000: 1 goods
	/// (potions, materials), 2..12 the character's equipment (weapon, necklace, bracelet, ring, seal,
	/// clothes, hat, shoes, belt, magic treasure, helmet), 31 wings, 32 mount equipment.
	/// </summary>
	public class InterItemDef
	{
		public int mTypeID;
		public string mName;
		public int mIconID;
		/// <summary>
		/// 1..5: blue, purple, gold, orange, red.
		/// </summary>
		public int mQuality;
		/// <summary>
		/// Combat power the item adds.
		/// </summary>
		public int mComatEffectiveness;
		public int mDCMax;
		public int mMCMax;
		public int mSCMax;
		public int mMaxHp;
		public int mACMax;
		public int mMACMax;

		/// <summary>
		/// The character's equipment, worn in slot -(kind * 2) (rings and seals also in the next
		/// slot down).
		/// </summary>
		public static bool IsEquipment(int typeId)
		{
			int kind = typeId / 10000;
			return kind >= 2 && kind <= 12;
		}

		/// <summary>
		/// Wings, worn in slot -62.
		/// </summary>
		public static bool IsMagicEquipment(int typeId)
		{
			return typeId / 10000 == 31;
		}

		/// <summary>
		/// Mount equipment: its icon and quality are those of the item, not of the definition.
		/// </summary>
		public static bool IsMounstEquip(int typeId)
		{
			return typeId / 10000 == 32;
		}

		/// <summary>
		/// Items that are used up: everything that is not worn.
		/// </summary>
		public static bool IsDissipative(int typeId)
		{
			return !IsEquipment(typeId) && !IsMagicEquipment(typeId) && !IsMounstEquip(typeId);
		}

		/// <summary>
		/// Bag positions are 0 and up; worn items have negative positions.
		/// </summary>
		public static bool IsPosInBag(int pos)
		{
			return pos >= 0;
		}
	}
}
