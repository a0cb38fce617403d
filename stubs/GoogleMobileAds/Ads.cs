// Stand-in for Google Mobile Ads (namespace GoogleMobileAds.Api): a rewarded video that loads on
// the frame after LoadAd and, when shown, opens, starts, rewards and closes on the following
// frames (one event per frame, on UnityEngine.EngineLoop.OnUpdate). No ads are fetched.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public sealed class AdRequest
    {
        private AdRequest()
        {
        }

        public sealed class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public sealed class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public sealed class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>Only held in a field by the game; never created or shown.</summary>
    public sealed class InterstitialAd
    {
    }

    public sealed class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        public static RewardBasedVideoAd Instance => instance;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private readonly Queue<Action> steps = new Queue<Action>();
        private bool hooked;
        private bool loaded;
        private string unitId;

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            unitId = adUnitId;
            loaded = false;
            Console.WriteLine("[Ads] load rewarded video " + adUnitId);
            Enqueue(() =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Does nothing unless a video is loaded; the video is used up by showing it.</summary>
        private int shown;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[Ads] show rewarded video " + unitId);
            Enqueue(() => OnAdOpening?.Invoke(this, EventArgs.Empty));
            Enqueue(() => OnAdStarted?.Invoke(this, EventArgs.Empty));
            // GAME_ADS_UNREWARDED=N: the player closes the first N videos before their end, so no reward comes
            int.TryParse(Environment.GetEnvironmentVariable("GAME_ADS_UNREWARDED"), out int unrewarded);
            if (++shown > unrewarded)
                Enqueue(() => OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 }));
            Enqueue(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }

        private void Enqueue(Action step)
        {
            steps.Enqueue(step);
            if (!hooked)
            {
                hooked = true;
                UnityEngine.EngineLoop.OnUpdate += RunNextStep;
            }
        }

        // One queued event per frame; unhooks itself when nothing is left.
        private void RunNextStep()
        {
            if (steps.Count > 0) steps.Dequeue()();
            if (steps.Count == 0 && hooked)
            {
                hooked = false;
                UnityEngine.EngineLoop.OnUpdate -= RunNextStep;
            }
        }
    }
}
