/*
 * Loads and shows rewarded video ads through the Google Mobile Ads API. Start attaches the event
 * handlers and then loads the ad unit id at index 0. ShowRewardBasedVideo plays a ready ad, or
 * starts a new load if none is ready. Closing an ad loads the next one, using the index returned
 * by UserDatabaseController.GetStateFreeReward. The other handlers only log.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobController : Singleton<AdmobController>
{
	public InterstitialAd interstitial;

	public RewardBasedVideoAd rewardBasedVideo;

	/// <summary>
	/// Holds the ad unit id last passed to LoadAd. It stays empty until Start makes the first
	/// request.
	/// </summary>
	public string CurrentIdRewardVideo { get; set; } = string.Empty;

	[Header("Rewarded Video")]
	public string[] androidRewardedVideo;

	/// <summary>
	/// The handlers are attached before the first LoadAd so that the loaded or failed event of that
	/// request is received.
	/// </summary>
	private void Start()
	{
		InitRewardedVideo();
		RequestRewardBasedVideo(0);
	}

	private void InitRewardedVideo()
	{
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
	}

	/// <summary>
	/// An index past the end of the array falls back to entry 0. With three ids, index 5 loads
	/// androidRewardedVideo[0]. The array must hold at least one id.
	/// </summary>
	public void RequestRewardBasedVideo(int index)
	{
		if (index < androidRewardedVideo.Length)
		{
			CurrentIdRewardVideo = androidRewardedVideo[index];
		}
		else
		{
			CurrentIdRewardVideo = androidRewardedVideo[0];
		}
		rewardBasedVideo.LoadAd(CreateAdRequest(), CurrentIdRewardVideo);
	}

	private AdRequest CreateAdRequest()
	{
		return new AdRequest.Builder().Build();
	}

	/// <summary>
	/// When no ad is ready, nothing is shown on this call; only a load is started, so a later call
	/// can succeed.
	/// </summary>
	public void ShowRewardBasedVideo()
	{
		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
		}
		else
		{
			RequestRewardBasedVideo(UserDatabaseController.GetStateFreeReward());
		}
	}

	private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
	}

	private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
	}

	private void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
	}

	private void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
	}

	private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		// Requesting again here queues a fresh ad, because a shown rewarded ad is not loaded any
		// more.
		RequestRewardBasedVideo(UserDatabaseController.GetStateFreeReward());
		MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
	}

	private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
	}

	/// <summary>
	/// Returns false before InitRewardedVideo has assigned rewardBasedVideo. It reads through the
	/// singleton instance, not through this object.
	/// </summary>
	public bool IsAdAvailable()
	{
		if (Singleton<AdmobController>.Instance.rewardBasedVideo == null)
		{
			return false;
		}
		return Singleton<AdmobController>.Instance.rewardBasedVideo.IsLoaded();
	}
}
