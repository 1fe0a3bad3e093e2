// Stand-in for the Google Analytics V4 plug-in: logs the screens the game reports.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {
	public void LogScreen(string title) => Debug.Log("Analytics: screen " + title);
}
