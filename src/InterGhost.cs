using System.Collections.Generic;

namespace InterMsg
{
	/// <summary>
	/// The player's character (Global.mInterClient.mMainCharacter). The collections are locked by
	/// their readers, since the client session fills them.
	/// </summary>
	public class InterGhost
	{
		public string mName;
		/// <summary>
		/// 100 战士 warrior, 101 法师 mage, 102 道士 taoist (as CreateCharacter sends them).
		/// </summary>
		public int mJob;
		/// <summary>
		/// 200 male, 201 female.
		/// </summary>
		public int mGender;
		public int mLevel;
		public int mRebornLevel;
		public int mHp;
		public int mMaxHp;
		/// <summary>
		/// Gold.
		/// </summary>
		public int mGameMoney;
		/// <summary>
		/// Ingots (元宝).
		/// </summary>
		public int mVCoin;
		/// <summary>
		/// PK mode 100..105 (101 peace).
		/// </summary>
		public int mAttackMode;
		/// <summary>
		/// Combat power.
		/// </summary>
		public int mAllce;
		public string mGuildName;

		/// <summary>
		/// Bag and worn items, keyed by position.
		/// </summary>
		public Dictionary<int, InterItem> mItems = new Dictionary<int, InterItem>();
		/// <summary>
		/// Achievement id -> Dictionary&lt;object, object&gt; with "state" (bit 1 completed, bit 2
		/// claimed) and "exp" (progress).
		/// </summary>
		public Dictionary<int, object> mAchList = new Dictionary<int, object>();
		/// <summary>
		/// Title id -> Dictionary&lt;object, object&gt; with "state" (bit 1 worn).
		/// </summary>
		public Dictionary<int, object> mTitleDic = new Dictionary<int, object>();
		/// <summary>
		/// Attributes all owned titles add.
		/// </summary>
		public Dictionary<object, object> mTitleAttributeDic = new Dictionary<object, object>();
		/// <summary>
		/// Ids of the worn titles, 0 for an empty slot.
		/// </summary>
		public short[] mUsedTitles = new short[0];
		/// <summary>
		/// Null while the wing cannot be refined.
		/// </summary>
		public WingRefineAttributes mWingRefineAttributes;
	}
}
