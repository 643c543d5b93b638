// Stands in for the StartApp ad SDK's Unity wrapper (StartApp.StartAppWrapper). Accepts the calls
// and shows nothing.
namespace StartApp
{
	public static class StartAppWrapper
	{
		public static void init()
		{
		}

		public static void loadAd()
		{
		}

		public static void showAd()
		{
		}
	}
}
