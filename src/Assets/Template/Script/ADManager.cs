/*
 * Runs ads through a singleton that is created on first use and survives scene loads. Awake starts
 * with the default priority lists and initializes Unity Ads with the configured game id. It then
 * swaps in a list for the player's location once the IP and location lookups finish in the
 * background. The readiness properties walk the current list for one placement, and each Show
 * method checks readiness before showing; interstitials and banners also check the saved no-ads
 * purchase. Only the Unity entry in a list can report ready, so a list without it shows nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// 广告管理：按玩家所在地的优先级展示广告
/// </summary>
public class ADManager : MonoBehaviour
{
    private static ADManager instance;

    public static ADManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Awake never assigns instance, so only this getter fills it; adding the component
                // runs Awake and so the whole setup.
                instance = new GameObject("ADManager").AddComponent<ADManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// 当前的广告展示优先级
    /// </summary>
    private ADLogicInfo.ADLogic logic;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        logic = ADLogicInfo.Instance.DefaultLogic;
        Advertisement.Initialize(ADInfo.Instance.Unity_Ad_GameId);
        SetLogicByLocation();
    }

    /// <summary>
    /// 按地域选择优先级，没有则用默认
    /// </summary>
    private async void SetLogicByLocation()
    {
        // Until both awaits finish, the default logic stays in use. The loop does not stop at a
        // match, so if several entries share the code, the last one wins.
        string code = await NetworkManager.GetLocationCode(await NetworkManager.GetIP());
        foreach (ADLogicInfo.LocationBasedADLogic l in ADLogicInfo.Instance.LocationBasedLogic)
        {
            if (l.LocationCode == code)
            {
                logic = l.Logic;
            }
        }
    }

    /// <summary>
    /// 按优先级找准备好的广告方（谷歌、穿山甲未接入SDK）
    /// </summary>
    private bool IsReady(List<ADLogicInfo.ADType> order, string placementId)
    {
        foreach (ADLogicInfo.ADType t in order)
        {
            // Every other ad type is passed over, so the result is whether Unity Ads has this
            // placement ready, provided Unity appears anywhere in the order.
            if (t == ADLogicInfo.ADType.Unity && Advertisement.IsReady(placementId))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsRewardVideoReady
    {
        get { return IsReady(logic.RewardVideoLogic, "rewardedVideo"); }
    }

    public bool IsInterstitialReady
    {
        get { return IsReady(logic.InterstitialLogic, "video"); }
    }

    public bool IsBannerReady
    {
        get { return IsReady(logic.BannerLogic, "banner"); }
    }

    /// <summary>
    /// 激励视频，看完才回调
    /// </summary>
    public void ShowRewardVideo(Action callback)
    {
        if (!IsRewardVideoReady)
        {
            return;
        }
        Advertisement.Show("rewardedVideo", new ShowOptions
        {
            resultCallback = result =>
            {
                // A skipped or failed view gives no reward.
                if (result == ShowResult.Finished)
                {
                    callback();
                }
            }
        });
    }

    /// <summary>
    /// 插页广告，去广告后不展示
    /// </summary>
    public void ShowIntersect()
    {
        // GetInt returns 0 for an unset key, which is not Bought's 6, so ads show until the
        // purchase is saved.
        if (PlayerPrefs.GetInt("ADS") == (int)Prefs.Bought || !IsInterstitialReady)
        {
            return;
        }
        Advertisement.Show("video", new ShowOptions());
    }

    /// <summary>
    /// 横幅广告，去广告后不展示
    /// </summary>
    public void ShowBanner()
    {
        if (PlayerPrefs.GetInt("ADS") == (int)Prefs.Bought || !IsBannerReady)
        {
            return;
        }
        Advertisement.Banner.Show("banner");
    }

    public void HideBanner()
    {
        Advertisement.Banner.Hide();
    }

    /// <summary>
    /// 加金币并刷新显示
    /// </summary>
    public static void addGold(int count)
    {
        // An unset Counts starts from 0, and a negative count subtracts from the total.
        PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts") + count);
        UIDO.UpdateGoldText();
    }
}
