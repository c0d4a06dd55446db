// Stand-in for the game's remote config values for the sale packs (Firebase Remote Config).
// They come from the shipped settings file (RemoteConfigSettings); the fetch is done the first
// time a value is read.
public static class RemoteConfigExtra
{
	public static bool RemoteFetched
	{
		get { return RemoteConfigSettings.Fetched != null; }
	}

	public static int SaleTitle
	{
		get { return RemoteConfigSettings.Fetched.SaleTitle; }
	}

	/// <summary>
	/// Suffix added to the Champion and Runner pack keys to give the sale product.
	/// </summary>
	public static string SaleChampionRunner
	{
		get { return RemoteConfigSettings.Fetched.SaleChampionRunner; }
	}

	/// <summary>
	/// Suffix added to the Dark and Justice pack keys to give the sale product.
	/// </summary>
	public static string SaleDarkJustice
	{
		get { return RemoteConfigSettings.Fetched.SaleDarkJustice; }
	}
}
