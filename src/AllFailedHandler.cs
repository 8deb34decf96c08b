using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Called by TryAllUrls with every failed request when no URL answered.
/// </summary>
public delegate void AllFailedHandler(List<WWW> failed);
