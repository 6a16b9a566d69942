/*
 * Wraps the IronSource rewarded-video flow and grants the matching reward. ShowRewardADS or
 * ShowRewardADSInInappShop first records in RewardActionManager where the request came from, then
 * either grants at once when DataManager.NOADS is set or shows a video. The SDK callbacks wired in
 * Awake pause the game and mute music when a video opens, set RewardSuccess and call OnVideoReward
 * on reward, and restore both when it closes. OnVideoReward reads the recorded position to choose
 * between shop potions and the in-game reward type.
 */
using UnityEngine;
using Percent;
using Percent.Event;
/// <summary>
/// 광고 및 인강인 통계를 공유하는 스크립트
/// </summary>
public class ADManager : MonoBehaviour {
    
    private const string AndroidKey = "YOUR_IRONSOURCE_ANDROID_APP_KEY";
    private const string IOSKey = "YOUR_IRONSOURCE_IOS_APP_KEY";

    /// <summary>
    /// Added in Awake onto this same object; OnVideoReward reports each granted reward through it.
    /// </summary>
    PercentTracker tracker;

    /// <summary>
    /// Set by the rewarded callback or the NOADS path and cleared when a video opens, then read
    /// when it closes, so the reward sound plays only for a video that paid out.
    /// </summary>
    bool RewardSuccess;
    bool tempBGM;
    /// <summary>
    /// Time scale saved on open and put back on close, e.g. 1 before the ad, 0 while it plays, 1
    /// again after.
    /// </summary>
    float tempTime;
    /// <summary>
    /// Potions granted per reward in the in-app shop branch of OnVideoReward.
    /// </summary>
    int GetPotionInInappShop=1;
    private void Awake() {

        // Kept across scene loads so the SDK event handlers subscribed below stay attached to a
        // live object.
        DontDestroyOnLoad(gameObject);

        IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
        IronSource.Agent.init(AndroidKey,IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.BANNER, IronSourceAdUnits.INTERSTITIAL);
        IronSource.Agent.shouldTrackNetworkState(true);
        IronSource.Agent.validateIntegration();
        IronSource.Agent.setAdaptersDebug(false);
        tracker = gameObject.AddComponent<PercentTracker>();
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        
    }

    void RewardedVideoAvailabilityChangedEvent(bool available) {
        
    }

    void RewardedVideoAdOpenedEvent() {
        RewardSuccess = false;
        MixManager.Instance.SaveAllMonstersToDB();
        tempTime = Time.timeScale;
        Time.timeScale = 0;
        tempBGM = SoundManager.Instacne.BGMmuted;
        SoundManager.Instacne.BGMSource.mute = true;
    }

    void RewardedVideoAdEndedEvent() {
        
    }

    void RewardedVideoAdClosedEvent() {
        // Restores the music source to the saved mute setting rather than simply unmuting, so a
        // player who had muted music stays muted.
        SoundManager.Instacne.BGMSource.mute = tempBGM;
        if (RewardSuccess) {
            SoundManager.Instacne.OnRewardSuccess();
        }

        Time.timeScale = tempTime;
        LoadingPanel.Instance.SetDisable();
    }
    void RewardedVideoAdRewardedEvent( IronSourcePlacement placement) {
        RewardSuccess = true;
        OnVideoReward();
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError error) {
        LoadingPanel.Instance.SetDisable();
    }    
  
    public void ShowRewardADS() {
        // Must be set before OnVideoReward runs, since that method branches on it; with a video
        // the reward arrives later through RewardedVideoAdRewardedEvent.
        RewardActionManager.Instance.currentRewardPosition = CalledPosition.INGAME;
        if (DataManager.NOADS) {
            RewardActionManager.Instance.SetMobObject(false);
            RewardSuccess = true;
            OnVideoReward();
            LoadingPanel.Instance.SetDisable();
        }
        else {
            LoadingPanel.Instance.SetEnable();
            IronSource.Agent.showRewardedVideo();
        }

        RewardActionManager.Instance.SetMobObject(false);
    }

    public void ShowRewardADSInInappShop() {
        RewardActionManager.Instance.currentRewardPosition = CalledPosition.INAPP;
        if (DataManager.NOADS) {
            RewardActionManager.Instance.SetMobObject(false);
            RewardSuccess = true;
            OnVideoReward();
            LoadingPanel.Instance.SetDisable();
        }
        else {
            LoadingPanel.Instance.SetEnable();
            IronSource.Agent.showRewardedVideo();
        }

        RewardActionManager.Instance.SetMobObject(false);
    }

    public void OnVideoReward() {
        tracker.triggerSeeAdsReward();
        if (RewardActionManager.Instance.currentRewardPosition.Equals(CalledPosition.INAPP)) {
            RewardActionManager.Instance.DoRewardPotions();
            DataManager.SetPotion(true, GetPotionInInappShop);
            InappManager.Instance.DoCountTimer();
            GameManager.sendAnalyticsLog("광고 호출", "비디오 광고", "인앱 상점");
        }else {
            GameManager.sendAnalyticsLog("광고 호출", "비디오 광고", "요정 호출");
            StartCoroutine(RewardActionManager.Instance.SetRewarditems());
            switch (RewardActionManager.Instance.currentRewardType) {
                case RewardType.GOLD:
                    DataManager.SetCoin(true, RewardActionManager.Instance.RewardCount);
                    break;
                case RewardType.DIA:
                    DataManager.SetDia(true, RewardActionManager.Instance.RewardCount);
                    break;
                case RewardType.POTION:
                    DataManager.SetPotion(true, RewardActionManager.Instance.RewardCount);
                    break;
                default:
                    break;
            }
        }
    }

    void OnApplicationPause(bool isPaused) {
        IronSource.Agent.onApplicationPause(isPaused);
    }

}
