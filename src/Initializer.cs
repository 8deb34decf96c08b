/// <summary>
/// The start-up settings: the sign-in hosts, in the order they are tried.
/// </summary>
public class Initializer
{
	private static Initializer sInstance = new Initializer();

	/// <summary>
	/// The sign-in hosts ("host:port"), set at start-up.
	/// </summary>
	public static string[] LoginHosts = new string[0];

	public static Initializer GetInstance()
	{
		return sInstance;
	}

	/// <summary>
	/// A new list of the sign-in hosts; the caller may reorder it.
	/// </summary>
	public IpAddr[] GetAllIps()
	{
		IpAddr[] ips = new IpAddr[LoginHosts.Length];
		for (int i = 0; i < ips.Length; i++)
		{
			ips[i] = new IpAddr(LoginHosts[i]);
		}
		return ips;
	}
}
