using Play;
using Xunit;

// Being in the game: signed in, a character made on the creation screen, and the game entered.
public static class InGame
{
	public static void Enter(Host host)
	{
		host.Start();
		Assert.True(host.WaitFor(() => host.SignedIn));
		host.Click(host.Find("UI Root/Windows/CreateCharacter/Create"));
		Assert.True(host.WaitFor(() => Global.mInterClient.mMainCharacter != null));
	}
}
