using System;
using UnityEngine;

/// <summary>
/// A character on the map at a logic cell: the player's avatar (DisplayMap.mTarget) or an NPC
/// (DisplayMap.mLayerMid). Goto walks it one cell a frame towards a cell and then runs the arrival
/// action; StopGoto ends the walk.
/// </summary>
public class DisplayObjectPlayer : MonoBehaviour
{
	public int mLogicPositionX;
	public int mLogicPositionY;

	int mGotoX;
	int mGotoY;
	Action mArrived;

	public void Goto(int x, int y, Action arrived)
	{
		mGotoX = x;
		mGotoY = y;
		mArrived = arrived;
	}

	public void StopGoto()
	{
		mArrived = null;
	}

	void Update()
	{
		if (mArrived == null)
		{
			return;
		}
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
