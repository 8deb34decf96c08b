/// <summary>
/// A character on the map (DisplayMap.mTarget is the player's avatar): its cell, its walk and what
/// it attacks.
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

	public void StopMove()
	{
		mMoveDir = -1;
	}
}
