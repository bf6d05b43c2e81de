// Stands in for Google Mobile Ads (GoogleMobileAds.Api). There is no ad network: every load fails
// with "No fill" unless a test turns on MobileAds.TestFill.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// For tests only: when true, every LoadAd fills at once. The game never sets it.
        /// </summary>
        public static bool TestFill;

        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public Builder AddKeyword(string keyword)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize(0, 0);

        public AdSize(int width, int height)
        {
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>
    /// What every ad format shares: its events, whether it is loaded, and loading with no network.
    /// </summary>
    public abstract class AdBase
    {
        private bool _isLoaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        // Nobody taps an ad here, so this never fires.
        public event EventHandler<EventArgs> OnAdLeavingApplication
        {
            add
            {
            }
            remove
            {
            }
        }

        public bool IsLoaded()
        {
            return _isLoaded;
        }

        public virtual void Destroy()
        {
            _isLoaded = false;
        }

        protected void Load()
        {
            if (MobileAds.TestFill)
            {
                _isLoaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
        }

        /// <summary>
        /// Shows a loaded full-screen ad once: opening, what the format adds, then closed. The ad
        /// is used up before the handlers run, so a reload started from OnAdClosed is kept.
        /// </summary>
        protected void ShowOnce(Action whileOpen)
        {
            if (!_isLoaded)
            {
                return;
            }
            _isLoaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            whileOpen?.Invoke();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : AdBase
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        /// <summary>
        /// Whether the banner is on screen. A banner that did not load has nothing to show, so
        /// Show leaves this false unless the banner is loaded.
        /// </summary>
        public bool IsShown { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        public void Show()
        {
            IsShown = IsLoaded();
        }

        public void Hide()
        {
            IsShown = false;
        }

        public override void Destroy()
        {
            base.Destroy();
            IsShown = false;
        }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }

        public void Show()
        {
            ShowOnce(null);
        }
    }

    public class NativeExpressAdView : AdBase
    {
        public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Load();
        }
    }

    public class RewardBasedVideoAd : AdBase
    {
        /// <summary>
        /// The one shared instance; the engine stand-in makes a new one when it resets the world.
        /// </summary>
        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        internal RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load();
        }

        public void Show()
        {
            ShowOnce(() =>
            {
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            });
        }
    }
}
