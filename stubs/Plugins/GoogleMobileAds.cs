// Stand-in for the Google Mobile Ads types that the game's plug-in files name but nothing calls: empty.
using System;

namespace GoogleMobileAds.Api {
    public class CustomNativeEventArgs : EventArgs {
    }
}
