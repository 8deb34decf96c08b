namespace InterMsg
{
	/// <summary>
	/// Refine level of the worn wing and the attributes it adds.
	/// </summary>
	public class WingRefineAttributes
	{
		public int mRefineLevel;
		public int mHP;
		public int mAttack;
		public int mMac;
		public int mAc;
		public int mDod;
		public int mAcc;
		public int mCr;
		public int mLuck;
	}
}
