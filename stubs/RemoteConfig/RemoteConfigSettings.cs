// Stand-in for the remote config service (Firebase Remote Config): the values the game reads,
// fetched from the settings file shipped with the game, Resources/RemoteConfig.json. A missing
// file or field keeps the defaults below: the sale packs are on, with the first sale title.
using UnityEngine;

public class RemoteConfigSettings : ScriptableObject
{
	public int SaleTitle = 0;
	public string SaleChampionRunner = string.Empty;
	public string SaleDarkJustice = string.Empty;
	public bool IsShowUSADependence = false;

	private static RemoteConfigSettings _fetched;

	public static RemoteConfigSettings Fetched
	{
		get
		{
			if (_fetched == null)
			{
				Fetch();
			}
			return _fetched;
		}
	}

	public static void Fetch()
	{
		_fetched = Resources.Load<RemoteConfigSettings>("RemoteConfig");
		if (_fetched == null)
		{
			_fetched = CreateInstance<RemoteConfigSettings>();
		}
		Debug.Log(string.Format("[RemoteConfig] fetched: SaleTitle {0}, SaleChampionRunner \"{1}\", SaleDarkJustice \"{2}\", IsShowUSADependence {3}",
			_fetched.SaleTitle, _fetched.SaleChampionRunner, _fetched.SaleDarkJustice, _fetched.IsShowUSADependence));
	}
}
