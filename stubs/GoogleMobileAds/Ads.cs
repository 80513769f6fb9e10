// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): banner and interstitial ads.
// No ad ever loads or shows here: every load request fails as it does without a network.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom
	}

	public class AdSize
	{
		public static AdSize SmartBanner { get { return new AdSize(); } }

		// No banner is ever shown, so it takes no room.
		public int Width { get { return 0; } }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class BannerView
	{
		// No ad loads, so OnAdLoaded is never raised.
#pragma warning disable CS0067
		public event EventHandler<EventArgs> OnAdLoaded;
#pragma warning restore CS0067
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

		public void LoadAd(AdRequest request)
		{
			if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
		}

		public void Show() { }

		public void Hide() { }

		public void Destroy() { }
	}

	public class InterstitialAd
	{
#pragma warning disable CS0067
		public event EventHandler<EventArgs> OnAdLoaded;
#pragma warning restore CS0067
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
		}

		public bool IsLoaded() { return false; }

		public void Show() { }

		public void Destroy() { }
	}
}
