/*
 * Manages the game's ads by splitting the screen between the main camera and a banner camera so
 * the bottom banner gets its own strip. EnableBanners runs from Start and on resume, deletes any
 * previous ads, and then loads a bottom banner, a pause banner and an interstitial; it does
 * nothing but hide the panel when the encrypted removeAds flag is set. DeleteBanners tears the ads
 * down on pause, and DisableBanners also gives the whole screen back to the main camera.
 * Interstitials are rate-limited by interstitialShowTime. StaticVariables.interstitialBanner and
 * vungleStarted tell OnApplicationPause that a pause came from an ad, so the banners are not
 * rebuilt.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
 
public class AdMob : MonoBehaviour {	
    public Camera bannerCamera;
    public GameObject bannerPanel;

	private BannerView bottomBannerView;
	private BannerView pauseBannerView;
    public static InterstitialAd interstitialBannerView;

	public float interstitialTimeIntervalMinutes = 1f;
	private DateTime interstitialShowTime = DateTime.Now;

    private bool showPauseBanner = false;
    private bool hidePanel = false;

    void Start()
    {
        Init();
    }

    private void Init()
    {
        EnableBanners();
    }

	public void EnableBanners() {
		if (!PlayerPrefsEncypted.getInstance().removeAds) {
			DeleteBanners();
			bannerPanel.SetActive(true);
            hidePanel = false;
            AdRequest request = new AdRequest.Builder().Build();

            // Converts the screen height to density-independent units, for example 1920 px at 480
            // dpi gives 640, so heightAd is 50 and topPosition is 50/640, about 0.078.
            float height = Screen.height*160/Screen.dpi;
            // Below 400 units the strip is 32, above 720 it is 90, and anything else gets 50.
            float heightAd = height<400 ? 32 : (height>720 ? 90 : 50);
            float topPosition = heightAd/height;
            Camera.main.rect = new Rect(0.0f, topPosition, 1.0f, 1.0f - topPosition);
            bannerCamera.gameObject.SetActive(true);
            bannerCamera.rect = new Rect(0.0f, 0.0f, 1.0f, topPosition);

            bottomBannerView = new BannerView("ADMOB_BOTTOM_BANNER_UNIT_ID", AdSize.SmartBanner, AdPosition.Bottom);
            // The handler only sets a flag, and Update does the SetActive that hides the
            // placeholder panel.
            bottomBannerView.AdLoaded += (sender, args) => 
            {
                hidePanel = true;
            };
            bottomBannerView.LoadAd(request);

            pauseBannerView = new BannerView("ADMOB_PAUSE_BANNER_UNIT_ID", AdSize.MediumRectangle, AdPosition.Top);
            // The banner is hidden right after it loads unless ShowPauseBanner was already called,
            // so a show or hide request made before loading still takes effect.
            pauseBannerView.AdLoaded += (sender, args) => 
            {
                if (!showPauseBanner) {
                    pauseBannerView.Hide();
                }
            };
            pauseBannerView.LoadAd(request);

            interstitialBannerView = new InterstitialAd("ADMOB_INTERSTITIAL_UNIT_ID");
            // Each time the interstitial closes it reloads with the same request, so the next one
            // is ready.
            interstitialBannerView.AdClosed += (sender, args) =>
            {
                interstitialBannerView.LoadAd(request);
            };
            interstitialBannerView.LoadAd(request);

			// The first interstitial cannot be shown until one full interval after the ads are
			// enabled.
			interstitialShowTime = DateTime.Now.AddMinutes (interstitialTimeIntervalMinutes);
		} else {
			bannerPanel.SetActive(false);
		}
	}

	public void DisableBanners() {
		DeleteBanners ();
        Camera.main.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        bannerCamera.gameObject.SetActive(false);
	}

	public void HidePauseBanner() {
		showPauseBanner = false;
		if (pauseBannerView != null) {
			pauseBannerView.Hide();
		}
	}

	public void ShowPauseBanner() {
		showPauseBanner = true;
		if (pauseBannerView != null) {
			pauseBannerView.Show();
		}
	}
	
	public void DeleteBanners() {
		if (bottomBannerView != null) {
			bottomBannerView.Hide ();
			bottomBannerView.Destroy ();
		}
		if (pauseBannerView != null) {
			pauseBannerView.Hide ();
			pauseBannerView.Destroy ();
		}
		if(interstitialBannerView != null) {
			interstitialBannerView.Destroy ();
		}
	}

	/// <summary>
	/// Compare above zero means the current time is strictly later than interstitialShowTime.
	/// </summary>
	public bool IsPossibleToShowInterstitial() {
		return !PlayerPrefsEncypted.getInstance ().removeAds &&
            interstitialBannerView != null && 
            interstitialBannerView.IsLoaded() && 
            DateTime.Compare (DateTime.Now, interstitialShowTime) > 0;
	}

	/// <summary>
	/// Assumes IsPossibleToShowInterstitial returned true, since the interstitial must exist. The
	/// flag tells OnApplicationPause that the coming pause belongs to the ad.
	/// </summary>
	public void ShowInterstitial() {
        Debug.Log("Show Interstitial");
		StaticVariables.interstitialBanner = true;
		interstitialBannerView.Show ();
		// Restarts the waiting interval from the moment this interstitial is shown.
		interstitialShowTime = DateTime.Now.AddMinutes (interstitialTimeIntervalMinutes);
	}

    void Update()
    {
        if (hidePanel && bannerPanel.activeSelf)
        {
            bannerPanel.SetActive(false);
            hidePanel = false;
        }
    }

    /// <summary>
    /// When no ad is showing, a pause destroys every ad and a resume rebuilds them. A resume after
    /// an interstitial only clears its flag and leaves the ads as they were.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!StaticVariables.interstitialBanner && !StaticVariables.vungleStarted)
        {
            if (pause)
            {
                DeleteBanners();
            }
            else
            {
                EnableBanners();
            }
        }
        else if (!pause && StaticVariables.interstitialBanner)
        {
            StaticVariables.interstitialBanner = false;
        }
    }
}
