namespace InterMsg
{
	/// <summary>
	/// Walking directions sent in Msgparam.msgDirection. In this order the joystick's sectors
	/// (UIJoystick) number the knob directions 0..7 going round counter-clockwise from the left.
	/// </summary>
	public enum DirType
	{
		RIGHT,
		DOWN,
		LEFT,
		UP,
		UP_RIGHT,
		RIGHT_DOWN,
		DOWN_LEFT,
		LEFT_UP,
	}
}
