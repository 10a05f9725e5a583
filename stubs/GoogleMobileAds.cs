// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): a plain ad stand-in with no ad
// server. Banners load at once and raise AdLoaded; a shown interstitial pauses the app, and on the
// next frame it is closed: AdClosed, then the app resumes. The files in src/GoogleMobileAds stay.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
		public static readonly AdSize MediumRectangle = new AdSize();
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> AdLoaded;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public bool IsShown { get; private set; }

		public void LoadAd(AdRequest request)
		{
			IsShown = true;
			if (AdLoaded != null)
				AdLoaded(this, EventArgs.Empty);
		}

		public void Show() { IsShown = true; }
		public void Hide() { IsShown = false; }
		public void Destroy() { IsShown = false; }
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> AdClosed;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Destroy() { loaded = false; }

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Debug.Log("Interstitial shown");
			Engine.ApplicationPause(true);
			Engine.NextFrame(() =>
			{
				if (AdClosed != null)
					AdClosed(this, EventArgs.Empty);
				Engine.ApplicationPause(false);
			});
		}
	}
}
