using UnityEngine;
using UnityEngine.Events;
using OnePF;

/// <summary>
/// Connects store events to the stored purchase flags, the ad banners and the purchase dialogs.
/// </summary>
public class OpenIABManager : MonoBehaviour 
{
	public GameObject RouterAdapter;						// router dialog adapter
	public GameObject EndlessToolTipDialog;					// dialog window for help purchasing
	public GameObject RemoveAdsDialog;						// dialog window for removing advertisment process
	public GameObject ErrorPurchaseDialog;					// dialog window for showing purchasing error
  	public GameObject AdMobGameObject;						// game object for AdMob class
    public string RemoveADSPrice = "N/A";					// string variable for store price of advertisement removing
    public string EndlessToolTipsPrice = "N/A";				// string variable for help purchasing price in dollars ($)
	
  	public bool IsRemoveAds;								// current state of advertisments. True is blocks and False is advertisment
  	public bool IsEndlessToolTips;							// current state of purchasing help. True is blocks and False is unblocks
  	
  	public event UnityAction<string> onRemoveADSPriceChanged;			//event for changing price of removing advertisments
    public event UnityAction<string> onEndlessToolTipsPriceChanged;		//event for changing price of help purchasing
    public event UnityAction<bool> onRemoveADSValueChanged;				//event for changing state of advertisments
    public event UnityAction<bool> onEndlessToolTipsValueChanged;		//event for changing state of help purchasing
	
	/// <summary>
	/// This is static, so it outlives instances. Only the billing supported and not-supported
	/// events change it.
	/// </summary>
	private static bool isInitialized = false;			//to prevent duplicate initialization
    private RouterAdapter routerAdapter;				// router dialog adapter
	private Inventory _inventory = null;
  	private AdMob adMob;

    // init in Awake
    void Awake()
    {
		routerAdapter = RouterAdapter.GetComponent<RouterAdapter>();
		this.adMob = AdMobGameObject.GetComponent<AdMob>();
		
		// Subscribes before Init starts the plugin, so the billing events that the start raises
		// are received.
		connectOpenIABEvents();
        OpenIAB_Config.MapSKUs();
		
		// Starts from the flags stored on the device. The store query below only ever sets them to
		// true.
		this.IsRemoveAds = PlayerPrefsEncypted.getInstance().removeAds;
		this.IsEndlessToolTips = PlayerPrefsEncypted.getInstance().endlessToolTips;

        Init();
    }
	
	//connect to openIABEvents
	private void connectOpenIABEvents(){
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;				//connect to billingSupportedEvent
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;		//connect to billingNotSupportedEvent
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;	//connect to queryInventorySucceededEvent
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;			//connect to queryInventoryFailedEvent
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;			//connect to purchaseSucceededEvent
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;					//connect to purchaseFailedEvent
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;	//connect to consumePurchaseSucceededEvent
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;			//connect to consumePurchaseFailedEvent
	}

	//disconnect to openIABEvents
	private void disconnectOpenIABEvents(){
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	// use this for initialization
	void Start () {
	
	}
	
	//call when successfully retrieved data about products from the server(It is here I can get the prices)
	public void queryInventorySucceededEvent(Inventory inventory){
		Debug.Log ("queryInventorySucceeded");
		if (inventory != null) {
			_inventory = inventory;

            SkuDetails skuDetails;
            bool isUpdate = false;

            if ((skuDetails = _inventory.GetSkuDetails("remove_ads")) != null)
            {
                //check state and price of advertisment removing 
                RemoveADSPrice = _inventory.GetSkuDetails("remove_ads").Price;
                if (onRemoveADSPriceChanged != null) onRemoveADSPriceChanged(RemoveADSPrice);

                if (_inventory.HasPurchase("remove_ads") && !PlayerPrefsEncypted.getInstance().removeAds)
                {
                    PlayerPrefsEncypted.getInstance().removeAds = true;
                    adMob.DisableBanners();
                    IsRemoveAds = true;
                    if (onRemoveADSValueChanged != null) onRemoveADSValueChanged(IsRemoveAds);
                    isUpdate = true;
                }
            }

            if ((skuDetails = _inventory.GetSkuDetails("endless_tooltip")) != null)
            {
                //check state and price of help purchasing 
                EndlessToolTipsPrice = _inventory.GetSkuDetails("endless_tooltip").Price;
                IsEndlessToolTips = true;
                if (onEndlessToolTipsPriceChanged != null) onEndlessToolTipsPriceChanged(EndlessToolTipsPrice);

                if (_inventory.HasPurchase("endless_tooltip") && !PlayerPrefsEncypted.getInstance().endlessToolTips)
                {
                    PlayerPrefsEncypted.getInstance().endlessToolTips = true;
                    isUpdate = true;
                    IsEndlessToolTips = true;
                    if (onEndlessToolTipsValueChanged != null) onEndlessToolTipsValueChanged(IsEndlessToolTips);
                }
            }

            if (isUpdate)
            {
                PlayerPrefsEncypted.getInstance().Save();
            }
        }	
	}


    /// <summary>
    /// Subscription happens only in Awake, so after a disable and re-enable the events stay
    /// disconnected.
    /// </summary>
    void OnDisable()
    {
		disconnectOpenIABEvents();
    }

	//purchase product(in our case removes an advertisment)
	public void BuyRemoveAds(){
		if(isInitialized && _inventory != null && !PlayerPrefsEncypted.getInstance().removeAds){
	   		OpenIAB.purchaseProduct("remove_ads", string.Empty);
	   	}
	}

	//purchase product(in our case help)
	public void BuyEndlessToolTip(){
		if(isInitialized && _inventory != null && !PlayerPrefsEncypted.getInstance().endlessToolTips){
	   		OpenIAB.purchaseProduct("endless_tooltip",string.Empty);
	   	}
	}
	
	//call when a connection to the server was found successfully and the plugin is ready for use.
    public void billingSupportedEvent()
    {
        isInitialized = true;
        Debug.Log("billingSupportedEvent");
        OpenIAB_Config.QueryInventory();
    }
	//call when a connection to the server can not be established 	
    public void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
        isInitialized = false;
    }
    
	//call when fails to get information about the products from a server.
    public void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent");
        if (onRemoveADSPriceChanged != null) onRemoveADSPriceChanged("N/A");
        if (onEndlessToolTipsPriceChanged != null) onEndlessToolTipsPriceChanged("N/A");
    }
	//call when successfully make a purchase
    public void purchaseSucceededEvent(Purchase purchase)
    {
        if (purchase.Sku == "remove_ads")
        {
            PlayerPrefsEncypted.getInstance().removeAds = true;
            PlayerPrefsEncypted.getInstance().Save();
            IsRemoveAds = true;
            adMob.DisableBanners();
            if (onRemoveADSValueChanged != null) onRemoveADSValueChanged(IsRemoveAds);
            routerAdapter.Push(RemoveAdsDialog);
        }
        else if (purchase.Sku == "endless_tooltip")
        {
            PlayerPrefsEncypted.getInstance().endlessToolTips = true;
            PlayerPrefsEncypted.getInstance().Save();
            IsEndlessToolTips = true;
            if (onEndlessToolTipsValueChanged != null) onEndlessToolTipsValueChanged(IsEndlessToolTips);
            routerAdapter.Push(EndlessToolTipDialog);
        }
    }
    //call when fails to make a purchase
    public void purchaseFailedEvent(int errorCode, string errorMessage){
		// Every other failure code, including unknown ones, shows the error dialog.
		if (errorCode != -1005) { // purchase cancelled by user
			routerAdapter.Push (ErrorPurchaseDialog);
		}
	}
	//call when successfully spent a purchase
    public void consumePurchaseSucceededEvent(Purchase purchase)
    {
	}
	
	//call when fails to spend a purchase
    public void consumePurchaseFailedEvent(string error)
    {
 	}
	
	/// <summary>
	/// Purchases are refreshed on resume, except after the interstitial or the video.
	/// </summary>
	void OnApplicationPause(bool pause){
		if(!StaticVariables.interstitialBanner && !pause && !StaticVariables.vungleStarted){
			Init();
		}
	}

    /// <summary>
    /// The first call starts the plugin. Once billing is supported, later calls only query the
    /// inventory again.
    /// </summary>
    private void Init()
    {
        Debug.Log("Start OpenIAB");
       	
       	//initialize or update the state of purchases
		if(isInitialized){
			OpenIAB_Config.QueryInventory ();
		}
		else{
        	OpenIAB.init(OpenIAB_Config.GetOptions());
	    }
    }
}
