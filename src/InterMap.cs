namespace InterMsg
{
	/// <summary>
	/// The map the player is on.
	/// </summary>
	public class InterMap
	{
		public string mName;
	}
}
