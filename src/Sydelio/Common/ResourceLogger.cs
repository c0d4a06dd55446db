using UnityEngine;

namespace Sydelio
{
	/// <summary>
	/// Loads from Resources, as Resources.Load and LoadAll do, and writes each load to the log.
	/// </summary>
	public static class ResourceLogger
	{
		public static T Load<T>(string path) where T : Object
		{
			T asset = Resources.Load<T>(path);
			if (asset == null)
				Debug.LogWarning(string.Format("ResourceLogger: no {0} at \"{1}\"", typeof(T).Name, path));
			else
				Debug.Log(string.Format("ResourceLogger: loaded {0} \"{1}\"", typeof(T).Name, path));
			return asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			T[] assets = Resources.LoadAll<T>(path);
			Debug.Log(string.Format("ResourceLogger: loaded {0} {1} from \"{2}\"", assets.Length, typeof(T).Name, path));
			return assets;
		}
	}
}
