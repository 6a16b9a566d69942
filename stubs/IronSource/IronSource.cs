// Stand-in for the IronSource ad SDK (IronSource, IronSourceEvents, IronSourceAdUnits), written for
// this project: no network, no purchase; a rewarded video is "played" at once with no length.
using System;
using UnityEngine;

public class IronSource
{
    static IronSource agent;
    public static IronSource Agent { get { return agent ?? (agent = new IronSource()); } }

    public void setUserId(string userId) { }
    public void init(string appKey, params string[] adUnits) { Debug.Log("IronSource stand-in initialised (" + string.Join(", ", adUnits) + ")"); }
    public void shouldTrackNetworkState(bool track) { }
    public void validateIntegration() { }
    public void setAdaptersDebug(bool enabled) { }
    public void onApplicationPause(bool isPaused) { }

    // Opened, rewarded, ended, closed, in that order, before returning.
    public void showRewardedVideo() { IronSourceEvents.PlayRewardedVideo(); }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string BANNER = "banner";
    public const string INTERSTITIAL = "interstitial";
}

public class IronSourcePlacement { }

public class IronSourceError { }

// Plain fields rather than events, so that a new scene (a test) starts without the old scene's handlers.
public static class IronSourceEvents
{
    public static Action onRewardedVideoAdOpenedEvent;
    public static Action onRewardedVideoAdClosedEvent;
    public static Action onRewardedVideoAdEndedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;

    internal static void PlayRewardedVideo()
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
        onRewardedVideoAdEndedEvent?.Invoke();
        onRewardedVideoAdClosedEvent?.Invoke();
    }
}
