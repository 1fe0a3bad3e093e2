/*
 * Runs the begin and title scenes through Host and Play's send command, then checks panels,
 * stamina, scene changes, the store and ads. The title flow is driven by OnGoClick: the first
 * click shows the shop and the character panel, and the second spends stamina and loads gameplay.
 * Messages are checked in the log, where MessageDispatcher writes each message it sends. Purchases
 * report to a small Requester component whose last callback the tests read.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// The begin scene, the title and the store, as play builds them.
public class TitleTests
{
	// a purchase's requester, as the shop's buy panel would be
	class Requester : MonoBehaviour
	{
		/// <summary>
		/// Holds the last callback; null means the store never answered.
		/// </summary>
		public string got { get; private set; }
		void OnPurchaseFailed(string e) => got = "failed";
		void OnPurchaseSuccess(string id) => got = "paid " + id;
	}

	static TitleControl T => GameObject.Find("Title").GetComponent<TitleControl>();
	static StoreManager Store => MonoSingleton<StoreManager>.instance;
	static StaminaManager Stamina => MonoSingleton<DataManager>.instance.staminaManager;
	/// <summary>
	/// True once MessageDispatcher has logged that message type.
	/// </summary>
	static bool Sent(string m) => Engine.log.Contains("MessageDispatcher: " + m);
	/// <summary>
	/// Null when the widget is absent, which is how the tests see a closed loader or confirm.
	/// </summary>
	static string Label(string name) => GameObject.Find(name)?.GetComponent<UILabel>().text;
	/// <summary>
	/// Presses the title's Go button and gives the scene a few waits to act.
	/// </summary>
	static void Go(int frames = 3) { Play.Command("send Title OnGoClick"); Play.Wait(frames); }
	static Requester NewRequester() => new GameObject("requester").AddComponent<Requester>();

	[Fact]
	public void BeginConnectsAndTitleSendsBackWithoutRoom()
	{
		Host.Title();
		Assert.True(PhotonNetwork.connected && PhotonNetwork.room != null);
		// Without a room, the title reloads the begin scene, which connects again and returns to
		// the title one frame later.
		PhotonNetwork.room = null;
		Play.Command("load 2_Title"); Play.Wait(1);
		Assert.Equal("1_BeginScene", Engine.scene);
		Assert.True(Host.Logged("reload start scene"));
		Play.Wait(1);
		Assert.Equal("2_Title", Engine.scene);
		Assert.NotNull(PhotonNetwork.room);
	}

	[Fact]
	public void TitleFlowSpendsStaminaAndLoadsGameplay()
	{
		Host.Title();
		// The title starts with OnGoToLogo; the first Go shows the shop page and the character
		// panel.
		Assert.True(Sent("OnGoToLogo"));
		Go();
		var t = T;
		Assert.True(t.page_shop.activeInHierarchy && t.panel_changeChar.activeSelf);
		Assert.False(t.panel_loading.activeSelf || t.panel_staminaShop.activeSelf || t.panel_diagGold.activeSelf || t.button_fbLogin.activeSelf);
		Assert.True(Host.Logged("BroadcastMessage UpdateUI"));
		Assert.True(Sent("OnGoToLogoDone") && Sent("OnGoToShop") && Sent("OnCharacterSelectShow"));
		// The second Go spends one stamina (5 to 4) and starts loading with a roar.
		Go(2);
		Assert.Equal(4, Stamina.currentStamina);
		Assert.True(t.panel_loading.activeSelf && Sent("OnShopDone") && Sent("OnGoToGame"));
		Assert.True(Host.Logged("MasterAudio: play Sfx_ultraman_roar"));
		// At 111 waits after the second Go the music has faded below 0.2 but the title remains; by
		// 123 gameplay is loaded, with ULTRAMAN since no hero was selected.
		Play.Wait(109);
		Assert.True(t.bgm.volume < 0.2f);
		Assert.Equal("2_Title", Engine.scene);
		Play.Wait(12);
		Assert.Equal("4_Gameplay", Engine.scene);
		Assert.Equal("ULTRAMAN", PhotonNetwork.player.customProperties["Character"]);
	}

	[Fact]
	public void NoStaminaOpensStaminaShop()
	{
		Host.Title();
		// With stamina 0 the second Go opens the stamina shop instead: no loading and no
		// OnShopDone, and 130 waits later the scene is still the title.
		Stamina.currentStamina = 0;
		Go(); Go(130);
		Assert.Equal("2_Title", Engine.scene);
		Assert.True(T.panel_staminaShop.activeSelf && Sent("OnStaminaShopShow"));
		Assert.False(T.panel_loading.activeSelf || Sent("OnShopDone"));
		Assert.Equal(0, Stamina.currentStamina);
	}

	[Fact]
	public void MenusOpenPanelsAndSendTriggers()
	{
		Host.Title(); Go();
		var t = T;
		// Each menu name builds both its Show and its Done message; panel_leaderboard is a
		// component, so its gameObject is the one checked.
		var menus = new (string, GameObject)[] { ("Leaderboard", t.panel_leaderboard.gameObject), ("PurchaseGold", t.panel_purchaseGold),
			("PurchaseDiamon", t.panel_purchaseDiamon), ("GoldDiag", t.panel_diagGold), ("DiamonDiag", t.panel_diagDiamon), ("StaminaShop", t.panel_staminaShop) };
		foreach (var (m, panel) in menus)
		{
			Assert.False(panel.activeSelf, m);
			Play.Command("send Title On" + m + "Show");
			// The menu name goes into each assert's message to show which menu failed.
			Assert.True(panel.activeInHierarchy && Sent("On" + m + "Show"), m);
			Play.Command("send Title On" + m + "Done");
			Assert.True(Sent("On" + m + "Done"), m);
		}
	}

	[Fact]
	public void SelectionDecidesGameplayHero()
	{
		Host.Title(); Go();
		// Each On...Select sets lastUseChar to the upper-case name; Taro, selected last, is the
		// hero spawned after the second Go.
		foreach (var c in new[] { "Ultraman", "Seven", "Ace", "Father", "Mother", "Taro" })
		{
			Play.Command("send panel_changeChar On" + c + "Select");
			Assert.Equal(c.ToUpper(), MonoSingleton<DataManager>.instance.charInventory.lastUseChar);
		}
		Go(130);
		Assert.Equal("4_Gameplay", Engine.scene);
		Assert.Equal("TARO(Clone)", GameManager.localPlayer.name);
	}

	[Fact]
	public void StoreConnectsWritesPricesOrTimesOut()
	{
		Host.Start(); Play.Wait(2);
		// Two frames in, the loader shows; one frame later the store is connected and has written
		// prices: $1.99 for characters with a product id, empty for the rest, and $0.99 for gold
		// packages.
		Assert.Equal("LOADING", Label("LoaderWidget"));
		Assert.False(Store.isConnected);
		Play.Wait(1);
		Assert.Null(GameObject.Find("LoaderWidget"));
		Assert.True(Store.isConnected);
		foreach (var c in MonoSingleton<CharacterDB>.instance.list_character)
			Assert.Equal(c.productIdentify == "" ? "" : "$1.99", c.unlockCost);
		foreach (var g in MonoSingleton<GoldPackageDB>.instance.list_goldPackage) Assert.Equal("$0.99", g.price_diamon);

		// With failInit set for this run, the loader is gone by three frames, the store stays
		// unconnected and a time-out confirm is shown.
		Host.Start(); UnityPurchasing.failInit = true; Play.Wait(3);
		Assert.Null(GameObject.Find("LoaderWidget"));
		Assert.False(Store.isConnected);
		Assert.Equal("Connection time out.", Label("ConfirmWidget"));
	}

	[Fact]
	public void UnpaidPurchaseFailsToRequester()
	{
		Host.Title();
		var req = NewRequester();
		// An Android purchase shows the connecting loader and logs the product at once; two frames
		// later the requester gets OnPurchaseFailed and a confirm replaces the loader.
		Store.AndroidPurchase("com.game.char.ace", req.gameObject);
		Assert.Equal("Connecting to server. Please wait", Label("LoaderWidget"));
		Assert.True(Host.Logged("Purchasing product asychronously: 'com.game.char.ace'"));
		Play.Wait(2);
		Assert.Equal("failed", req.got);
		Assert.Null(GameObject.Find("LoaderWidget"));
		Assert.Equal("Restore failed.", Label("ConfirmWidget"));
		Play.Command("send ConfirmWidget OnClick");
		Assert.Null(GameObject.Find("ConfirmWidget"));
		// Restoring purchases only logs that it is not supported.
		Store.purchaser.RestorePurchases();
		Assert.True(Host.Logged("RestorePurchases FAIL. Not supported"));
	}

	[Fact]
	public void PurchaseWithoutStartedStoreOrProductBuysNothing()
	{
		Host.Start(); Play.Wait(2);
		var req = NewRequester();
		// At frame 2 the store has not started, so the buy only logs; by frame 3 it has, and an
		// unknown id fails at lookup.
		Store.IOSPurchase("com.game.gold.small", req.gameObject);
		Assert.True(Host.Logged("BuyProductID FAIL. Not initialized."));
		Play.Wait(1);
		Assert.True(Store.isConnected);
		Store.IOSPurchase("com.game.unknown", req.gameObject);
		Assert.True(Host.Logged("BuyProductID: FAIL."));
		Play.Wait(3);
		// Neither request reaches the requester or starts a purchase.
		Assert.Null(req.got);
		Assert.False(Host.Logged("Purchasing product"));
	}

	[Fact]
	public void StoreButtonHandsProductToStore()
	{
		Host.Title(); Go();
		Play.Command("send Title OnPurchaseDiamonShow");
		// button_buyDiamond hands its product to StoreManager; OnOkToBuy and OnOkToBuyGold then
		// log their Purchase10 and PurchaseGold 1000 calls for com.game.gold.small.
		Play.Command("send button_buyDiamond OnClick");
		Play.Command("send StoreManager OnOkToBuy");
		Assert.True(Host.Logged("Error: Purchase10 com.game.gold.small"));
		Play.Command("send StoreManager OnOkToBuyGold");
		Assert.True(Host.Logged("Error: PurchaseGold 1000 com.game.gold.small"));
		var b = GameObject.Find("button_buyDiamond").GetComponent<BuyButtonMessage>();
		// With no syncObject the button only warns; with no receiver it logs a different warning.
		b.syncObject = null;
		Play.Command("send button_buyDiamond OnClick");
		Assert.True(Host.Logged("Warning: ERROR:: no owner or owner's syncObject = null"));
		b.reciever = null;
		Play.Command("send button_buyDiamond OnClick");
		Assert.True(Host.Logged("Warning: WORNING:: no reciver in BuyButtonMessage"));
	}

	[Fact]
	public void AdsInitialiseOnce()
	{
		Host.Title();
		Assert.True(Advertisement.isInitialized);
		// Reloading the title must not initialise ads again: the count stays at 1.
		Play.Command("load 2_Title"); Play.Wait(2);
		Assert.Equal(1, Advertisement.initializeCount);
	}

	[Fact]
	public void TitleMessageTakesPlayersNotifications()
	{
		Host.Title();
		var hero = Host.Player("ULTRAMAN");
		// DoSpecial spends Mp, and OnDie and OnReSpawn each find a receiver; none of this changes
		// the stamina (5), the shop page or the scene.
		hero.DoSpecial(0); Play.Wait(30);
		Assert.True(hero.Mp < hero.MaxMp);
		hero.SendMessage("OnDie"); hero.SendMessage("OnReSpawn"); Play.Wait(2);
		Assert.False(Host.Logged("has no receiver"));
		Assert.Equal(5, Stamina.currentStamina);
		Assert.False(T.page_shop.activeSelf);
		Assert.Equal("2_Title", Engine.scene);
	}
}
