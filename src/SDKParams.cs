/*
 * Dictionary of string keys to object values, with no added members.
 */
using UnityEngine;
using System.Collections.Generic;

public class SDKParams : Dictionary<string, object>
{

	public SDKParams()
	{
		
	}

}
