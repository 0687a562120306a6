// Stand-in for the StartApp ad SDK's wrapper, not the SDK: it fetches and draws nothing. It keeps
// one exit ad: loadAd loads it, and the next back press shows it (written to the log) and is
// handled; with none loaded a back press is not handled.
namespace StartApp
{
	public static class StartAppWrapper
	{
		public static bool adLoaded;

		public static void loadAd() => adLoaded = true;

		public static bool onBackPressed(string gameObjectName)
		{
			if (!adLoaded)
				return false;
			adLoaded = false;
			UnityEngine.Debug.Log("exit ad shown, back key from " + gameObjectName);
			return true;
		}
	}
}
