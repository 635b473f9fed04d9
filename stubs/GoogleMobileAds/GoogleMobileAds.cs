// Stand-in for Google Mobile Ads (AdMob): no ad is ever loaded, so none is ever shown.
using System;

namespace GoogleMobileAds.Api {
    public class AdRequest {
        public class Builder {
            public AdRequest Build() {
                return new AdRequest();
            }
        }
    }

    public class AdSize {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition {
        Top
    }

    public class AdFailedToLoadEventArgs : EventArgs {
    }

    public class Reward : EventArgs {
    }

    public class BannerView {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
        }

        public void LoadAd(AdRequest request) {
        }

        public void Show() {
        }

        public void Hide() {
        }

        public void Destroy() {
        }
    }

    public class InterstitialAd {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) {
        }

        public void LoadAd(AdRequest request) {
        }

        /// <summary>
        /// Always false in this stub, and LoadAd never raises OnAdLoaded, unlike the real SDK,
        /// which reports true once an ad has loaded.
        /// </summary>
        public bool IsLoaded() {
            return false;
        }

        public void Show() {
        }

        public void Destroy() {
        }
    }

    public class RewardBasedVideoAd {
    }
}
