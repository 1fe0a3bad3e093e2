// play: the title scene "2_Title" -- logo and shop pages with their panels, the store, the native UI, and the last used character on show.
using UnityEngine;

public static partial class Scenes
{
	// A panel or button: an object whose UILabel shows on `look` while it is open.
	static GameObject Label(string name, GameObject parent, string text)
	{
		var go = Obj(name, parent);
		go.AddComponent<UILabel>().text = text;
		return go;
	}

	static void Title()
	{
		var kept = Object.FindObjectOfType<DataManager>();
		string hero = kept != null ? MonoSingleton<DataManager>.instance.charInventory.lastUseChar : "ULTRAMAN";
		Databases();
		var cam = Obj("Main Camera", null, 0, 3, -8);
		cam.tag = "MainCamera"; cam.AddComponent<Camera>();
		var main = Obj("main");
		main.tag = "main"; main.AddComponent<TitleMessage>();

		var ui = Obj("NativeUI");
		var native = Comp<NativeSingleton>("NativeSingleton");
		native.nativeUIContainer = ui;
		native.googleAnalytics = native.gameObject.AddComponent<GoogleAnalyticsV4>();

		// the purchaser is a child of the store, so that both stay together across loads (MonoSingleton keeps the store)
		var store = Comp<StoreManager>("StoreManager");
		var p = store.purchaser = Comp<CompleteProject.Purchaser>("purchaser", store.gameObject);
		p.eventOnConnectStore.AddListener(store.OnStartConnectStore);
		p.eventOnInitialized.AddListener(store.OnStoreInited);
		p.eventOnInitializeFailed.AddListener(store.OnStoreInitFailed);
		p.eventOnPurchased.AddListener(store.OnIOSPurchaseCompleted);
		p.eventOnPurchaseFailed.AddListener(store.OnIOSPurchaseFailed);

		var title = Comp<TitleControl>("Title");
		title.gameObject.AddComponent<TriggerMessageForwarder>();
		title.bgm = title.gameObject.AddComponent<AudioSource>();
		title.nativeUIContainer = ui;

		var logo = title.page_logo = Label("page_logo", title.gameObject, "Logo");
		title.button_fbLogin = Label("button_fbLogin", logo, "Login with Facebook");
		title.leaderboard = Comp<LeaderboardController>("leaderboard", logo);
		title.panel_leaderboard = Inactive(Label("panel_leaderboard", logo, "Leaderboard")).AddComponent<LeaderboardUIControl>();

		var shop = title.page_shop = Obj("page_shop", title.gameObject);
		title.button_facebook = Label("button_facebook", shop, "Share");
		title.panel_shop = Label("panel_shop", shop, "Shop");
		title.panel_upgrade = Label("panel_upgrade", shop, "Upgrade");
		title.panel_changeChar = Label("panel_changeChar", shop, "Change character");
		title.panel_changeChar.AddComponent<PlayerSelecterManager>();
		title.panel_purchaseGold = Label("panel_purchaseGold", shop, "Purchase gold");
		title.panel_purchaseDiamon = Label("panel_purchaseDiamon", shop, "Purchase diamond");
		title.panel_diagGold = Label("panel_diagGold", shop, "Buy gold?");
		title.panel_diagDiamon = Label("panel_diagDiamon", shop, "Buy diamond?");
		title.panel_loading = Label("panel_loading", shop, "Loading");
		title.panel_staminaShop = Label("panel_staminaShop", shop, "Stamina shop");

		var buy = Label("button_buyDiamond", title.panel_purchaseDiamon, "Small pack").AddComponent<BuyButtonMessage>();
		buy.reciever = store.gameObject; buy.functionName = "SelectStoreItem";
		buy.syncObject = new Wing.WingCurrencyProduct { productNameUnique = "com.game.gold.small", resultCurrency = { gold = 1000, diamond = 10 } };

		// no ground here: the shop's stand holds it (kinematic)
		((GameObject)Object.Instantiate(Engine.prefabs[hero])).GetComponent<Rigidbody>().isKinematic = true;
	}
}
