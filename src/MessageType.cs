namespace InterMsg
{
	/// <summary>
	/// Countdown messages sent to "uiToui" by the instance and duel countdowns. They equal the
	/// UIMsgType count codes: the instance countdown is over, the duel countdown starts (8 s before
	/// the battle), the duel countdown is over. H_INSTANCE_COUNTDOWN, the server's start of the
	/// instance countdown, lies above every UIMsgType code.
	/// </summary>
	public enum MessageType
	{
		H_INSTANCE_REMOVECOUNTDOWN = UIMsgType.FBCOUNTSTOP,
		H_BEGIN_BATTLE = UIMsgType.PKCOUNTSTART,
		H_END_ARRIVED = UIMsgType.PKCOUNTSTOP,
		H_INSTANCE_COUNTDOWN = 0x4100, // param {"limittime", "msg"}
	}
}
