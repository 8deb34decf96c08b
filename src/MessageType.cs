namespace InterMsg
{
	/// <summary>
	/// Countdown messages sent to "uiToui" by the instance and duel countdowns. They equal the
	/// UIMsgType count codes: the instance countdown is over, the duel countdown starts (8 s before
	/// the battle), the duel countdown is over.
	/// </summary>
	public enum MessageType
	{
		H_INSTANCE_REMOVECOUNTDOWN = UIMsgType.FBCOUNTSTOP,
		H_BEGIN_BATTLE = UIMsgType.PKCOUNTSTART,
		H_END_AAAARRIVED = UIMsgType.PKCOUNTSTOP,
	}
}
