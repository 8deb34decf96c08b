using System;

/// <summary>
/// A character on the map (DisplayMap.mTarget is the player's avatar, DisplayMap.mLayerMid holds
/// the NPCs): its cell, its walk and what it attacks. Goto walks it to a cell, a cell every
/// GameMsgReceive.StepTime (XmlDataParse steps it), and then runs the arrival action; StopGoto and
/// StopMove end that walk.
/// </summary>
public class DisplayObjectPlayer
{
	/// <summary>
	/// 501 for a player character.
	/// </summary>
	public int mObjectType = 501;

	/// <summary>
	/// The cell on the map: x to the right, y downward.
	/// </summary>
	public int mLogicPositionX;
	public int mLogicPositionY;

	/// <summary>
	/// The DirType it walks in (GameMsgReceive steps it), -1 while it stands.
	/// </summary>
	public int mMoveDir = -1;

	/// <summary>
	/// A petrified character cannot be moved.
	/// </summary>
	public bool mPetrifaction;

	/// <summary>
	/// The character it attacks, or null.
	/// </summary>
	public DisplayObjectPlayer AttackTarget;

	private int mGotoX;
	private int mGotoY;
	private Action mArrived;
	private float mGotoWait;

	public void StopMove()
	{
		mMoveDir = -1;
		mArrived = null;
	}

	public void Goto(int x, int y, Action arrived)
	{
		mGotoX = x;
		mGotoY = y;
		mArrived = arrived;
		mGotoWait = 0;
	}

	public void StopGoto()
	{
		mArrived = null;
	}

	/// <summary>
	/// One frame of the walk that Goto started.
	/// </summary>
	public void GotoStep(float deltaTime)
	{
		if (mArrived == null)
		{
			return;
		}
		mGotoWait -= deltaTime;
		if (mGotoWait > 0)
		{
			return;
		}
		mGotoWait = GameMsgReceive.StepTime;
		mLogicPositionX += Math.Sign(mGotoX - mLogicPositionX);
		mLogicPositionY += Math.Sign(mGotoY - mLogicPositionY);
		if (mLogicPositionX == mGotoX && mLogicPositionY == mGotoY)
		{
			Action arrived = mArrived;
			mArrived = null;
			arrived();
		}
	}
}
