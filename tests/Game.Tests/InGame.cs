using Play;
using Xunit;

// Starts the host and enters the game: signs in and creates the character the creation screen
// starts with (the male warrior with the name it offers).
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
