using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// The engine and the stand-in server are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts play's scenes as a fresh run of the program would.
static class Host
{
	public static void Start(string scene = "1_BeginScene")
	{
		UnityPurchasing.Reset();
		Advertisement.isInitialized = false;
		Advertisement.initializeCount = 0;
		PhotonNetwork.player.customProperties.Clear();
		PhotonNetwork.connected = false; PhotonNetwork.room = null;
		foreach (var f in typeof(CompleteProject.Purchaser).GetFields(BindingFlags.NonPublic | BindingFlags.Static)) f.SetValue(null, null);
		Play.Start(scene);
	}

	// the begin scene connects and opens the title
	public static void Title() { Start(); Play.Wait(3); Assert.Equal("2_Title", Engine.scene); }

	public static void Gameplay() { Title(); Play.Command("load 4_Gameplay"); Play.Wait(2); }

	public static bool Logged(string text) => Engine.log.Any(l => l.Contains(text));

	public static PlayerControl Player(string name) => Object.FindObjectsOfType<PlayerControl>().FirstOrDefault(p => p.name.StartsWith(name));
}
