// A plain stand-in for the AdMob ad service (GoogleMobileAds.Api), written from what AdMobManager calls: there is no
// network, so an ad loads at once; the ads on the phone's screen are kept for the host to read.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api {
	public enum AdSize { SmartBanner }

	public enum AdPosition { Top }

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public class AdRequest {
		public List<string> keywords = new List<string>();

		public class Builder {
			AdRequest request = new AdRequest();
			public Builder AddKeyword (string keyword) { request.keywords.Add(keyword); return this; }
			public AdRequest Build () { return request; }
		}
	}

	// what a banner and an interstitial share
	public class Ad {
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public static List<Ad> onScreen = new List<Ad>();
		public string adUnitId;
		protected AdRequest loaded;

		public bool isShowing { get { return onScreen.Contains(this); } }

		/// <summary>
		/// This stub always raises AdLoaded and never AdFailedToLoad; the real SDK loads over the
		/// network and can fail.
		/// </summary>
		public void LoadAd (AdRequest request) {
			loaded = request;
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		protected void Open () {
			if (!isShowing) onScreen.Add(this);
			if (AdOpened != null) AdOpened(this, EventArgs.Empty);
		}

		// frees the native ad: it leaves the screen and raises no more events
		public void Destroy () {
			onScreen.Remove(this);
			loaded = null;
			AdLoaded = AdOpened = AdClosing = AdClosed = AdLeftApplication = null;
			AdFailedToLoad = null;
		}
	}

	public class BannerView : Ad {
		public AdSize size;
		public AdPosition position;

		public BannerView (string adUnitId, AdSize size, AdPosition position) {
			this.adUnitId = adUnitId;
			this.size = size;
			this.position = position;
		}

		public void Show () { Open(); }
	}

	public class InterstitialAd : Ad {
		public InterstitialAd (string adUnitId) { this.adUnitId = adUnitId; }

		public bool IsLoaded () { return loaded != null; }

		// an interstitial shows once for each load
		public void Show () {
			loaded = null;
			Open();
		}
	}
}
