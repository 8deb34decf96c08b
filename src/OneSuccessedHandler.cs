using UnityEngine;

/// <summary>
/// Called by TryAllUrls with the first request that answered without an error.
/// </summary>
public delegate void OneSuccessedHandler(WWW www);
