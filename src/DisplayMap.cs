/// <summary>
/// Static state of the game world that the UI reads.
/// </summary>
public class DisplayMap
{
	/// <summary>
	/// Loads the sprite animations of the resource server (the wing previews).
	/// </summary>
	public static InterSource.NetLoaderAnimation mAnimLoader = new InterSource.NetLoaderAnimation();
}
