using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared WaitForSeconds objects, one per duration, so coroutines that wait in a loop allocate
/// nothing.
/// </summary>
public static class Yielders
{
	private static readonly Dictionary<float, WaitForSeconds> _waits = new Dictionary<float, WaitForSeconds>();

	public static WaitForSeconds Get(float seconds)
	{
		WaitForSeconds wait;
		if (!_waits.TryGetValue(seconds, out wait))
		{
			wait = new WaitForSeconds(seconds);
			_waits.Add(seconds, wait);
		}
		return wait;
	}
}
