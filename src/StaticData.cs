namespace InterSource
{
	/// <summary>
	/// Addresses of the servers, read from config when used.
	/// </summary>
	public class StaticData
	{
		/// <summary>
		/// Base URL of the resource web server, ending in '/'.
		/// </summary>
		public static string MAINURL
		{
			get { return config.serverRes; }
		}
	}
}
