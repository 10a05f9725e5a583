/*
 * Shop screen for two items: ad removal and endless tooltips. It mirrors their ownership and
 * prices from the OpenIABManager component. On enable it applies the stored flags from
 * PlayerPrefsEncypted and the current prices, then subscribes to the manager's four change events,
 * and OnDisable removes the same four handlers. An owned item gets a disabled button with its
 * price text hidden. The buy buttons pass purchases on to the manager, whose events then update
 * the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
	public GameObject OpenIABManager;

	public GameObject buttonRemoveAdsObj;
	public GameObject textRemoveAdsObj;
	public GameObject buttonEndlessToolTipObj;
	public GameObject textEndlessToolTipObj;

	#region Private Variables

	private Button buttonRemoveAds;
	private Button buttonEndlessToolTip;
	private Text textRemoveAds;
	private Text textEndlessToolTip;
	private Image imageRemoveAds;
	private Image imageEndlessToolTip;

	private OpenIABManager openIabManager;
	#endregion

	private void changeImageAlpha (Image image, float alpha)
	{
		var tmpColor = image.color;
		tmpColor.a = alpha;
		image.color = tmpColor;
	}	

	private void Awake ()
	{
		buttonRemoveAds = buttonRemoveAdsObj.GetComponent<Button> ();
		buttonEndlessToolTip = buttonEndlessToolTipObj.GetComponent<Button> ();
		textRemoveAds = textRemoveAdsObj.GetComponent<Text> ();
		textEndlessToolTip = textEndlessToolTipObj.GetComponent<Text> ();
		// The Image components are on the button objects themselves, not on the text objects.
		imageRemoveAds = buttonRemoveAdsObj.GetComponent<Image> ();
		imageEndlessToolTip = buttonEndlessToolTipObj.GetComponent<Image> ();

		openIabManager = OpenIABManager.GetComponent<OpenIABManager> ();
	}

	private void OnEnable ()
	{
		// Applying the current values before subscribing means the screen is correct even if no
		// event fires while it is open.
		openIabManager_onRemoveADSValueChanged(PlayerPrefsEncypted.getInstance().removeAds);
		openIabManager_onEndlessToolTipsValueChanged(PlayerPrefsEncypted.getInstance().endlessToolTips);
		openIabManager_onEndlessToolTipsPriceChanged (openIabManager.EndlessToolTipsPrice);
		openIabManager_onRemoveADSPriceChanged (openIabManager.RemoveADSPrice);
		// OnDisable unsubscribes each of these, so re-enabling never adds the same handler twice
		// and a hidden shop gets no updates.
		openIabManager.onRemoveADSValueChanged += openIabManager_onRemoveADSValueChanged;
		openIabManager.onRemoveADSPriceChanged += openIabManager_onRemoveADSPriceChanged;
		openIabManager.onEndlessToolTipsValueChanged += openIabManager_onEndlessToolTipsValueChanged;
		openIabManager.onEndlessToolTipsPriceChanged += openIabManager_onEndlessToolTipsPriceChanged;

	}

	private void openIabManager_onEndlessToolTipsPriceChanged (string text)
	{
		textEndlessToolTip.text = text;
	}

	private void openIabManager_onEndlessToolTipsValueChanged (bool state)
	{
		// Ownership is inverted into availability: state true (owned) locks the button.
		changeEndlessToolTipsState(!state);
	}

	private void openIabManager_onRemoveADSPriceChanged (string text)
	{
		textRemoveAds.text = text;
	}

	private void openIabManager_onRemoveADSValueChanged (bool state)
	{
		changeRemoveAdsState(!state);
	}
	
	private void openIabManager_onPurchaseEndlessToolTips ()
	{
		changeEndlessToolTipsState(false);			
	}
	
	private void openIabManager_onPurchaseRemoveADS ()
	{
		changeRemoveAdsState(false);			
	}
	
	private void OnDisable ()
	{
		openIabManager.onRemoveADSValueChanged-= openIabManager_onRemoveADSValueChanged;
		openIabManager.onRemoveADSPriceChanged-= openIabManager_onRemoveADSPriceChanged;
		openIabManager.onEndlessToolTipsValueChanged-=openIabManager_onEndlessToolTipsValueChanged;
		openIabManager.onEndlessToolTipsPriceChanged-=openIabManager_onEndlessToolTipsPriceChanged;
	}

	/// <summary>
	/// true means the item can be bought, so the button is interactable and the price text is
	/// visible.
	/// </summary>
	private void changeEndlessToolTipsState (bool state)
	{
		buttonEndlessToolTip.interactable = state;
		textEndlessToolTipObj.SetActive (state);
	}

	private void changeRemoveAdsState (bool state)
	{
		buttonRemoveAds.interactable = state;
		textRemoveAdsObj.SetActive (state);
	}
	
	public void BuyRemoveAds ()
	{
		openIabManager.BuyRemoveAds();
	}

	public void BuyEndlessToolTip ()
	{
		openIabManager.BuyEndlessToolTip ();
	}
	// Use this for initialization
	private void Start ()
	{
	
	}
}
