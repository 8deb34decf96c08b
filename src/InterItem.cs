namespace InterMsg
{
	/// <summary>
	/// One item the player holds: in the bag (mPosition 0 and up) or worn (negative mPosition, one
	/// slot per kind, e.g. -4 weapon, -62 wing).
	/// </summary>
	public class InterItem
	{
		public int mTypeID;
		public int mIconID;
		public int mPosition;
		/// <summary>
		/// Bit 1: bound. Bit 2: bound, except for items used up (InterItemDef.IsDissipative).
		/// </summary>
		public int mItemFlags;
		/// <summary>
		/// Quality 1..5 of mount equipment, which is kept on the item itself.
		/// </summary>
		public int mQuality;
		/// <summary>
		/// Stack count.
		/// </summary>
		public int mZipNum;
	}
}
