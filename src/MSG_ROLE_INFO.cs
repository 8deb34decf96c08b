/// <summary>
/// Ids of the character messages the game server pushes through AFEngine.MsgDispatch.
/// </summary>
public enum MSG_ROLE_INFO
{
	/// <summary>
	/// An achievement changed: {"id", "state", "flag", "showflag"}, the id that AchieveSystem,
	/// AchieveTop and AchieveTip listen on as 6144.
	/// </summary>
	GATE_ACHIEVEMENT_CHANGE = 6144,
}
