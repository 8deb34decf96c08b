/// <summary>
/// Screen orientation that the SDK is told to use (UCConfig.orientation).
/// </summary>
public enum UCOrientation
{
	PORTRAIT,
	LANDSCAPE
}
