/*
 * Wraps the FancyMob SDK for ads and custom analytics, and sends level start, finish and fail
 * events through Umeng. Awake starts SDK initialisation. When it completes, OnFancyMobInitialized
 * either shows the splash ad or skips it, and in both cases scene 1 loads after 2.5 seconds. A
 * rewarded video is requested through GameShowReward, which stores an event name.
 * OnRewardedVideoComplete broadcasts that name through Messenger and tracks it once the reward
 * succeeds. OnGameStarted records a time that OnGameFinished and OnGameFailed subtract to report
 * the level duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdsManager : MonoBehaviour
{

    /// <summary>
    /// Set by the latest Awake with no duplicate check; DontDestroyOnLoad keeps the object alive
    /// across scene loads.
    /// </summary>
    public static AdsManager Instance;

    /// <summary>
    /// Messenger event name held between GameShowReward and the asynchronous completion callback; a
    /// second request before the first completes overwrites it.
    /// </summary>
    private string event_reward;
    void Awake()
    {
        Instance = this;
        // Initialisation is asynchronous; the splash and the first scene load only happen in the
        // callback.
        FancyMob.Init(OnFancyMobInitialized);
        DontDestroyOnLoad(this.gameObject);
        // Seeds the enemy count and scene size keys that TestApplyScenePlayer reads and edits,
        // only when absent, so saved values survive restarts.
        if (!PlayerPrefs.HasKey("enemy_number"))
        {
            PlayerPrefs.SetInt("enemy_number", 1);
        }

        if (!PlayerPrefs.HasKey("scene_size"))
        {
            PlayerPrefs.SetFloat("scene_size", 2f);
        }
    }

    /// <summary>
    /// Waits the given seconds of scaled time, then loads the scene at build index 1.
    /// </summary>
    IEnumerator OnOpenScene(float time)
    {
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// The event is stored before the ad is shown because the reward is granted later, in
    /// OnRewardedVideoComplete; for example GameShowReward(DataEvets.ads_fuhuo_evt) broadcasts
    /// "ads_fuhuo_evt" after a successful view.
    /// </summary>
    public void GameShowReward(string event_str)
    {
        event_reward = event_str;
        UI_ShowRewardedVideo();
    }
    /// <summary>
    /// 显示激励视频
    /// </summary>
    public void UI_ShowRewardedVideo()
    {
        if (FancyMob.IsRewardedVdieoAdAvailable(0))
        {
            FancyMob.ShowRewardedVideoAd(0, OnRewardedVideoComplete);
        }
        else
        {
            Debug.Log("广告不可用");
            // With no rewarded ad available the player only gets a tip, and no broadcast happens
            // for the stored event.
            GameMainUI.GetInstance().OnSendTips("广告未加载");
        }

    }
    /// <summary>
    /// 全屏插屏
    /// </summary>
    public void UI_ShowIntersitial()
    {
        if (FancyMob.IsInterstitialAdAvailable())
        {
            FancyMob.ShowInterstitialAd(null);
        }
        else
        {
            Debug.Log("广告不可用");
        }
      
    }
    /// <summary>
    /// 视频插屏
    /// </summary>
    public void UI_ShowFullscreenVideo()
    {
        if (FancyMob.IsFullscreenVideoAdAvailable())
        {
            // The tracking event is sent only when an ad is available, just before it is shown.
            GameSendTestEvent("ads_fullvideo_total", "fullvideo");
            FancyMob.ShowFullscreenVideoAd(null);
        }
        else
        {
            Debug.Log("广告不可用");
        }
       
    }
    /// <summary>
    /// 横幅广告
    /// </summary>
    public void UI_ShowBanner()
    {
        if (FancyMob.IsBannerAdAvailable())
        {
            FancyMob.ShowBannerAd(true, null, null);
        }
        else
        {
            Debug.Log("广告不可用");
        }

    }
    /// <summary>
    /// 关闭横幅
    /// </summary>
    public void UI_HideBanner()
    {
        FancyMob.HideBannerAd();

    }
    /// <summary>
    /// 开屏
    /// </summary>
    public void UI_ShowSplash()
    {
        if (FancyMob.IsSplashAdAvailable())
        {
            FancyMob.ShowSplashAd(null, true);
        }
        else
        {
            Debug.Log("广告不可用");
        }
        // The scene load is scheduled in both branches, so startup moves on after 2.5 seconds
        // whether or not a splash ad appeared.
        StartCoroutine(OnOpenScene(2.5f));
    }

    public void GameSendTestEvent(string evt_str,string info_str)
    {
        if (FancyMob.IsAnalyticsEnabled())
        {
            FancyMob.TrackCustomEvent(evt_str, info_str);
        }
        else
        {
            Debug.Log("统计不可用");
        }
    }

    public void UI_SendTestEvent()
    {
        if (FancyMob.IsAnalyticsEnabled())
        {
            FancyMob.TrackCustomEvent("test_event", null);
        }
        else
        {
            Debug.Log("统计不可用");
        }
    }

    /// <summary>
    /// Time.time stamp written by OnGameStarted; the finish and fail reports subtract it, so a
    /// report with no earlier start measures from time zero.
    /// </summary>
    private float enter_game_time;
    /// <summary>
    /// 广告接口
    /// </summary>
    /// <param name="success"></param>
    private void OnRewardedVideoComplete(bool success)
    {
        Debug.Log("[激励]广告完成，领取奖励结果: " + success);
        // On failure or skip nothing is granted or tracked.
        if (success)
        {
            // 发放奖励
            Messenger.Broadcast(event_reward);
            GameSendTestEvent(event_reward, event_reward);
        }
    }

    private void CheckServerConfig()
    {
        // Runs the SDK server-config check as a coroutine owned by this component.
        StartCoroutine(Fancy.Mob.Internal.Ads.AdsServerConfig.CheckServerConfig(OnServerConfigResponse));
    }

    private void OnServerConfigResponse(Fancy.Mob.Internal.Ads.ConfigResponse response)
    {
        if (response != null)
        {
            string json = JsonUtility.ToJson(response);
        }
    }

    private void OnFancyMobInitialized()
    {
        if (FancyMob.IsAdsServiceEnabled())
        {
            // UI_ShowSplash schedules the scene load itself, so both branches reach scene 1 after
            // 2.5 seconds.
            UI_ShowSplash();
        }
        else
        {
            Debug.LogWarning("广告服务未开启");
            StartCoroutine(OnOpenScene(2.5f));
        }
    }

    public void OnGameStarted(string level)
    {
        // Reports a level start with status "0" and duration "0", and stamps the entry time used
        // by the later reports.
        Dictionary<string, object> info = new Dictionary<string, object>();
        info["game_level"] = level;
        info["game_status"] = "0";
        info["game_duration"] = "0";
        enter_game_time = UnityEngine.Time.time;
        Umeng.Analytics.EventObject("um_plus_game_level", info);
    }

    public void OnGameFinished(string level)
    {
        Dictionary<string, object> info = new Dictionary<string, object>();
        info["game_level"] = level;
        info["game_status"] = "1";
        // Duration is the number of seconds since the last OnGameStarted; for example, a start at
        // 12.0 and a finish at 47.5 give "35.5". Status "1" marks a finish.
        info["game_duration"] = (UnityEngine.Time.time - enter_game_time).ToString();
        Umeng.Analytics.EventObject("um_plus_game_level", info);
    }

    public void OnGameFailed(string level)
    {
        Dictionary<string, object> info = new Dictionary<string, object>();
        info["game_level"] = level;
        // Status "-1" marks a failure; the duration is measured the same way as for a finish.
        info["game_status"] = "-1";
        info["game_duration"] = (UnityEngine.Time.time - enter_game_time).ToString();
        Umeng.Analytics.EventObject("um_plus_game_level", info);
    }
}
