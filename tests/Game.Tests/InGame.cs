using System;
using System.Text.Json.Nodes;
using Play;
using Xunit;

// Starts the host and enters the game: signs in and creates the character the creation screen
// starts with (the male warrior with the name it offers), from the server's template after edit.
public static class InGame
{
	public static void Enter(Host host, Action<JsonObject> edit = null)
	{
		host.Start();
		Assert.True(host.WaitFor(() => host.SignedIn));
		if (edit != null) lock (host.Game.Lock) edit(host.Game.State["newCharacter"].AsObject());
		host.Click(host.Find("UI Root/Windows/CreateCharacter/Create"));
		Assert.True(host.WaitFor(() => Global.mInterClient.mMainCharacter != null));
	}
}
