/// <summary>
/// One sign-in host, "host" or "host:port"; it formats as that address.
/// </summary>
public class IpAddr
{
	public string Ip;

	public IpAddr(string ip)
	{
		Ip = ip;
	}

	public override string ToString()
	{
		return Ip;
	}
}
