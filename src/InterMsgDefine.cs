namespace CrossPlatform
{
	/// <summary>
	/// Ids of the server pushes carried by AFEngine.MsgDispatch: a new title ({"newtitle": id}),
	/// the worn titles changed.
	/// </summary>
	public enum InterMsgDefine
	{
		TITLE = 0x1a00,
		TITLEMORE = 0x1a01,
	}
}
