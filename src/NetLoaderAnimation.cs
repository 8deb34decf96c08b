namespace InterSource
{
	/// <summary>
	/// Loads the sprite animations of the resource server (e.g. "in/310005", a wing).
	/// </summary>
	public class NetLoaderAnimation
	{
		/// <summary>
		/// The animation at url; it arrives through Global.netload. The flag (false at the only
		/// call) is not used.
		/// </summary>
		public DisplayAnim LoadAnim(string url, bool flag)
		{
			return new DisplayAnim(url);
		}
	}
}
