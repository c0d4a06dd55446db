// Stand-in for the game's Firebase Remote Config service object. SetData fetches the values
// again from the shipped settings file (RemoteConfigSettings).
using Sydelio.Common;

public class ConfigByFireBase : MonoService<ConfigByFireBase>
{
	public static bool IsShowUSADependence
	{
		get { return RemoteConfigSettings.Fetched.IsShowUSADependence; }
	}

	public void SetData()
	{
		RemoteConfigSettings.Fetch();
	}
}
