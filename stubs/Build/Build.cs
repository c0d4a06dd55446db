// Stand-in for the build flags that the game's build setup defines (ads on, release build).
namespace Sydelio.Common
{
	public static class Build
	{
		public const bool IsAdsEnable = true;
		public const bool IsDebug = false;
	}
}
