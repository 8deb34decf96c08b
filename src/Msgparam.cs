namespace InterSource
{
	/// <summary>
	/// A message to "uiToui" (the UI hub, UIMsgReceive) or "uiTogame": msgType is a UIMsgType code
	/// (or an InterMsg.MsgType / MessageType value), msgDirection a direction or sub-code, param
	/// the data.
	/// </summary>
	public class Msgparam
	{
		public int msgType;
		public int msgDirection;
		public object param;
	}
}
