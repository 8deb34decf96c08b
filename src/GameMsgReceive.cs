using InterMsg;
using UnityEngine;

/// <summary>
/// The game side of the joystick (on the "Game" object): uiTogame with MSG_CHARACTER_ACTION and a
/// DirType walks the avatar one cell at once and then one cell a step in that direction, until
/// MSG_CHARACTER_MOVE with -1 stops it.
/// </summary>
public class GameMsgReceive : MonoBehaviour
{
	/// <summary>
	/// Seconds per cell.
	/// </summary>
	public const float StepTime = 0.3f;

	/// <summary>
	/// Cell offsets by DirType value, the joystick's sectors (see DirType): left, down-left, down,
	/// down-right, right, up-right, up, up-left.
	/// </summary>
	private static readonly int[] StepX = { -1, -1, 0, 1, 1, 1, 0, -1 };
	private static readonly int[] StepY = { 0, 1, 1, 1, 0, -1, -1, -1 };

	private float mStepWait;

	public void uiTogame(InterSource.Msgparam msg)
	{
		DisplayObjectPlayer avatar = DisplayMap.mTarget;
		if (msg.msgType == (int)MsgType.MSG_CHARACTER_ACTION && msg.msgDirection >= 0)
		{
			bool standing = avatar.mMoveDir < 0;
			avatar.mMoveDir = msg.msgDirection;
			if (standing)
			{
				Step(avatar);
			}
		}
		else if (msg.msgType == (int)MsgType.MSG_CHARACTER_MOVE && msg.msgDirection == -1)
		{
			avatar.StopMove();
		}
	}

	void Update()
	{
		DisplayObjectPlayer avatar = DisplayMap.mTarget;
		if (avatar == null || avatar.mMoveDir < 0)
		{
			return;
		}
		mStepWait -= Time.deltaTime;
		if (mStepWait <= 0)
		{
			Step(avatar);
		}
	}

	private void Step(DisplayObjectPlayer avatar)
	{
		avatar.mLogicPositionX += StepX[avatar.mMoveDir];
		avatar.mLogicPositionY += StepY[avatar.mMoveDir];
		mStepWait = StepTime;
	}
}
