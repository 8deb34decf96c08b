/// <summary>
/// Ids of the character messages the game server pushes through AFEngine.MsgDispatch.
/// </summary>
public enum MSG_ROLE_INFO
{
	/// <summary>
	/// An achievement changed: {"id", "state", "flag", "showflag"}, the id that the achievement
	/// window, its header and the achievement tip listen on.
	/// </summary>
	GATE_ACHIEVEMENT_CHANGE = 6144,
}
