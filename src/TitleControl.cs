/*
 * Runs the title scene as a state machine in Update, driven by a string. LEADERBOARD shows the
 * logo and STORE moves on to SHOP. SHOP opens the shop page and spends stamina on Go. GAME fades
 * the music, then after two seconds stores the chosen character in the Photon player properties
 * and loads gameplay. LOADING has no case. Buttons reach this object through SendMessage handlers
 * such as OnGoClick and the panel Show/Done methods. Each step forwards an OnTriggerMessage name
 * to the components on the same GameObject.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using com.ootii.Messages;

public class TitleControl : MonoBehaviour 
{
    public GameObject page_logo;
	public GameObject page_shop;
	
	public GameObject panel_shop;
	public GameObject panel_upgrade;
	public GameObject panel_changeChar;
	public GameObject panel_purchaseGold;
	public GameObject panel_purchaseDiamon;
	public GameObject panel_diagGold;
	public GameObject panel_diagDiamon;
	public GameObject panel_loading;
	public GameObject panel_staminaShop;
	
	public GameObject button_facebook;
	public GameObject button_fbLogin;
	
	public GameObject nativeUIContainer;
    
    public LeaderboardUIControl panel_leaderboard;
    public LeaderboardController leaderboard;

    public AudioSource bgm;
    
    /// <summary>
    /// Differs from state only on the first Update after ChangeState, which is how Update detects
    /// that a state has just been entered.
    /// </summary>
    private string lastState = string.Empty;
    /// <summary>
    /// This is the initial state; because lastState starts empty, the first Update enters it.
    /// </summary>
    private string state = "LEADERBOARD";
    /// <summary>
    /// Seconds since the current state was entered; it is reset on entry.
    /// </summary>
    private float stateTime = 0f;

    /// <summary>
    /// OnGoClick sets this, and it is cleared at the end of every Update. A click therefore counts
    /// only in the next Update call and is dropped if the current state ignores it.
    /// </summary>
    private bool isGoClick = false;

    /// <summary>
    /// Only records the new state. Entry work runs on the following Update, when state no longer
    /// matches lastState.
    /// </summary>
    void ChangeState(string newState)
    {
        state = newState;
    }    
    
    void Awake()
    {
        // Without a Photon connection and a joined room, the scene goes back to the start scene
        // and the rest of the setup is skipped.
        if(!PhotonNetwork.connected || PhotonNetwork.room ==null)
        {
            Debug.LogWarning("WORNING:: reload start scene");
            Application.LoadLevel("1_BeginScene");
            return;
        }
        
        MonoSingleton<NativeSingleton>.instance.nativeUIContainer = nativeUIContainer;
        
        page_shop.SetActive(false);
      
        // Any exception from the analytics call is caught and ignored.
        try{
            MonoSingleton<NativeSingleton>.instance.googleAnalytics.LogScreen("Title");
        }catch{}
    }
  
    void Start()
    {
        // Unity Ads is initialized only when it is not already initialized.
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize("YOUR_GAME_ID");
        }
    }
    
    // Update is called once per frame
    void Update () 
    {
        bool isEnter = false;
        
        // stateTime is advanced before the entry check, so on the entry frame it is reset to 0 and
        // counts up from there.
        stateTime += Time.deltaTime;
        if(lastState!=state)
        {
            isEnter = true;
            
            lastState = state;
            stateTime = 0;
        }
        
        switch(state)
        {
            case "LEADERBOARD":
            // On entry, the logo is shown; without a Facebook connection the leaderboard object is
            // hidden, and with one, ShowLeaderboard hides only the login button.
            if(isEnter)
            {
                page_logo.SetActive(true);
                SendMessage("OnTriggerMessage", "OnGoToLogo");
            
                if(MonoSingleton<DataManager>.instance.isConnectedFB)
                {
                    ShowLeaderboard();
                }else{
                    leaderboard.gameObject.SetActive(false);
                }
            }
                // Go leaves the logo page, and STORE is entered on the next Update.
                if(isGoClick)
                {
                    leaderboard.gameObject.SetActive(false);
                    button_fbLogin.SetActive(false);
                    SendMessage("OnTriggerMessage", "OnGoToLogoDone");
                    
                    ChangeState("STORE");
                }
                break;
                
            case "STORE": 
                if(MonoSingleton<StoreManager>.instance.isConnected)
                {
                    ChangeState("SHOP");
                }
                
                ChangeState("SHOP");
                break;
            case "SHOP":
                // On entry, every shop sub-panel is closed and the page refreshes through
                // UpdateUI. OnCharacterSelectShow then activates panel_changeChar again.
                if(isEnter)
                {
                    page_shop.SetActive(true);
                    
                    button_facebook.SetActive(false);
                    panel_changeChar.SetActive(false);
                    panel_purchaseGold.SetActive(false);
                    panel_purchaseDiamon.SetActive(false);
                    panel_diagGold.SetActive(false);
                    panel_diagDiamon.SetActive(false);
                    panel_loading.SetActive(false);
                    panel_staminaShop.SetActive(false);
                    
                    page_shop.BroadcastMessage("UpdateUI");
                    
                    SendMessage("OnTriggerMessage", "OnGoToShop"); 
                        
                         
                    OnCharacterSelectShow();
                }
                if(isGoClick)
                {
                    // With stamina at 0 or less, Go opens the stamina shop and stays in SHOP;
                    // otherwise one stamina is spent and GAME starts. Example: stamina 1 becomes 0
                    // and the game loads, and the next Go with 0 opens the shop.
                    if(MonoSingleton<DataManager>.instance.staminaManager.currentStamina <= 0)
                    {
                        OnStaminaShopShow();
                    }else{
                        MonoSingleton<DataManager>.instance.staminaManager.AddStamina(-1);
                        
                        SendMessage("OnTriggerMessage", "OnShopDone"); 
                        
                        ChangeState("GAME");
                    }
                }
                break;
            case "GAME":
                if(isEnter)
                {
                    panel_loading.SetActive(true);
                    SendMessage("OnTriggerMessage", "OnGoToGame");
                    
                    // The music fades over about 1.6 seconds while the roar plays.
                    StartCoroutine(FadeBgm(1.6f));
                    
                    MasterAudio.PlaySound("Sfx_ultraman_roar");
                }
                
                // Two seconds after entering GAME, which is about 120 frames at 60 fps, the
                // character is published and the gameplay scene loads.
                if(stateTime>=2.0f)
                {
                	Hashtable temp = new Hashtable();
    				// Photon syncs player custom properties, so the last used character becomes
    				// visible to the room under the Character key.
    				temp.Add("Character",  MonoSingleton<DataManager>.instance.charInventory.lastUseChar);
    				PhotonNetwork.player.SetCustomProperties(temp);
                    
                    Application.LoadLevel("4_Gameplay");
                    
                    // LOADING has no case, so after this Update only keeps counting time.
                    ChangeState("LOADING");
                }
                break;
        }
        
        isGoClick = false;
    }
    
    public void ShowLeaderboard()
    {
            button_fbLogin.SetActive(false);
    }

    /// <summary>
    /// Lowers the volume in nine steps of duration/10 each: 0.9, 0.8 and so on down to 0.1. With
    /// 1.6 seconds, each wait is 0.16 s, the total is 1.44 s, and the volume ends at 0.1.
    /// </summary>
    private IEnumerator FadeBgm(float duration=1.0f)
    {
        float d = duration / 10f;
        for(int i=9;i>0;i--)
        {
            bgm.volume = i * 0.1f;
            yield return new WaitForSeconds(d);
        }
    }
    
    /// <summary>
    /// Receiver for the Go button; the next Update consumes the flag.
    /// </summary>
    void OnGoClick()
    {
        isGoClick = true;
    }
    
    void OnLeaderboardShow()
    {
        panel_leaderboard.ShowScore();
        SendMessage("OnTriggerMessage", "OnLeaderboardShow");
    }
  
    void OnLeaderboardDone()
    {
        SendMessage("OnTriggerMessage", "OnLeaderboardDone");
    }
  
    /// <summary>
    /// Each Show handler activates its panel, refreshes the shop page where needed, and forwards
    /// its own name as an OnTriggerMessage; each Done handler only refreshes or forwards.
    /// </summary>
    void OnCharacterSelectShow()
    {
        panel_changeChar.SetActive(true);
        page_shop.BroadcastMessage("UpdateUI");
        SendMessage("OnTriggerMessage", "OnCharacterSelectShow");
    }
  
    void OnSelectCharacterDone()
    {
        page_shop.BroadcastMessage("UpdateUI");
        SendMessage("OnTriggerMessage", "OnSelectCharacterDone");
    }
  
    void OnPurchaseGoldShow()
    {
        panel_purchaseGold.SetActive(true);
        page_shop.BroadcastMessage("UpdateUI");
        SendMessage("OnTriggerMessage", "OnPurchaseGoldShow");
    }
  
    void OnPurchaseGoldDone()
    {
        page_shop.BroadcastMessage("UpdateUI");
        SendMessage("OnTriggerMessage", "OnPurchaseGoldDone");
    }
  
    void OnPurchaseDiamonShow()
    {
        panel_purchaseDiamon.SetActive(true);
        page_shop.BroadcastMessage("UpdateUI");
        SendMessage("OnTriggerMessage", "OnPurchaseDiamonShow");
    }
  
    void OnPurchaseDiamonDone()
    {
        page_shop.BroadcastMessage("UpdateUI");
        SendMessage("OnTriggerMessage", "OnPurchaseDiamonDone");
    }
  
    /// <summary>
    /// Dialog panels open without an UpdateUI broadcast.
    /// </summary>
    void OnGoldDiagShow()
    {
        panel_diagGold.SetActive(true);
        SendMessage("OnTriggerMessage", "OnGoldDiagShow");
    }
  
    void OnGoldDiagDone()
    {
        SendMessage("OnTriggerMessage", "OnGoldDiagDone");
    }
  
    void OnDiamonDiagShow()
    {
        panel_diagDiamon.SetActive(true);
        SendMessage("OnTriggerMessage", "OnDiamonDiagShow");
    }
  
    void OnDiamonDiagDone()
    {
        SendMessage("OnTriggerMessage", "OnDiamonDiagDone");
    }
    
    void OnStaminaShopShow()
    {
        panel_staminaShop.SetActive(true);
        SendMessage("OnTriggerMessage", "OnStaminaShopShow");
    }
    
    void OnStaminaShopDone()
    {
        SendMessage("OnTriggerMessage", "OnStaminaShopDone");
    }
}
