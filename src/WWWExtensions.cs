using UnityEngine;

/// <summary>
/// Helpers on WWW.
/// </summary>
public static class WWWExtensions
{
	/// <summary>
	/// The request (once done) did not fail.
	/// </summary>
	public static bool HasNoError(this WWW www)
	{
		return string.IsNullOrEmpty(www.error);
	}
}
