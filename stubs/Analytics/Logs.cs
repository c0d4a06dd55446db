// Stand-in for the in-house logging helper (Sydelio.Common.Logs): log lines only.
using UnityEngine;

namespace Sydelio.Common
{
	public static class Logs
	{
		public static void LogError(string message)
		{
			Debug.LogError(message);
		}
	}
}
