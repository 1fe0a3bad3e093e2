// Stand-in for Unity Ads: an ad service that only records its initialisation.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool isInitialized;
		public static int initializeCount;
		public static void Initialize(string gameId) {
			initializeCount++;
			if (isInitialized) return;
			isInitialized = true;
			Debug.Log("Advertisement: initialized " + gameId);
		}
	}
}
