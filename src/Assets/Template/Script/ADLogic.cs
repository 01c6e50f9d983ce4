/*
 * Records which ad networks to use for each ad format, in a ScriptableObject asset named ADLogic
 * that is loaded lazily from Resources. LocationBasedLogic pairs a location code with its own
 * ADLogic, and DefaultLogic is a further ADLogic kept apart from that list. Each ADLogic keeps a
 * separate ordered list of ADType values for banner, interstitial and rewarded-video ads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 广告展示优先级
/// </summary>
[CreateAssetMenu(menuName = "ADLogic", fileName = "ADLogic")]
public class ADLogicInfo : ScriptableObject
{
    private static ADLogicInfo instance;

    public static ADLogicInfo Instance
    {
        get
        {
            // Uses the same load-and-cache pattern as ADInfo, and returns null while no ADLogic
            // asset exists in Resources.
            if (instance == null)
            {
                instance = Resources.Load<ADLogicInfo>("ADLogic");
            }

            return instance;
        }
    }


    /// <summary>
    /// 广告方各种配置
    /// </summary>
    public List<LocationBasedADLogic> LocationBasedLogic;//按地域
    /// <summary>
    /// 默认配置
    /// </summary>
    [Space(10)]
    public ADLogic DefaultLogic;//默认广告选择优先级

    [System.Serializable]
    public class LocationBasedADLogic
    {
        public string LocationCode;
        public ADLogic Logic;
    }

    [System.Serializable]
    public class ADLogic
    {
        public List<ADType> BannerLogic;//横幅广告
        public List<ADType> InterstitialLogic;//插页广告
        public List<ADType> RewardVideoLogic;//激励广告
    }

    /// <summary>
    /// 展示逻辑类型
    /// </summary>
    public enum ADType
    {
        Unity,//unity广告
        谷歌,//谷歌广告
        穿山甲,//穿山甲广告
    }

}
