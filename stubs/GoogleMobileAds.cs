// Stand-in for the Google Mobile Ads plug-in: no ad network; each ad keeps the state the example prints.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public AdSize(int width, int height) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        public static readonly List<BannerView> all = new List<BannerView>();
        /// <summary>new, loaded, shown, hidden or destroyed.</summary>
        public string state = "new";
        public BannerView(string adUnitId, AdSize size, AdPosition position) => all.Add(this);
        public void LoadAd(AdRequest request) => state = "loaded";
        public void Show() => state = "shown";
        public void Hide() => state = "hidden";
        public void Destroy() => state = "destroyed";
    }

    public class InterstitialAd
    {
        public static int shown;
        bool loaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show() { loaded = false; shown++; }
    }
}
