/*
 * Holds advertising identifiers in a ScriptableObject asset loaded from Resources under the name
 * ADInfo. The static Instance loads it lazily on first access and caches it. If the asset is
 * missing, Resources.Load returns null, and each later access tries again. Identifiers are stored
 * per platform in serialized fields set in the Inspector and read through read-only properties.
 */
using UnityEngine;

/// <summary>
/// 广告秘钥读取
/// </summary>
public class ADInfo : ScriptableObject
{
    /// <summary>
    /// Cached asset; it stays null until a load succeeds.
    /// </summary>
    private static ADInfo instance;

    public static ADInfo Instance
    {
        get
        {
            if (instance == null)
            {
                // The name must match the asset's file name inside a Resources folder.
                instance = Resources.Load<ADInfo>("ADInfo");
            }

            return instance;
        }
    }


    //Unity
    //Android
    [SerializeField]
    public string Unity_Ad_GameId_Android;
    //IOS
    [SerializeField]
    public string Unity_Ad_GameId_IOS;

    //穿山甲
    //Android
    [Space(10)]
    [SerializeField]
    private string TT_AppName_Android;
    /// <summary>
    /// The TT_ and GoogleAD_ fields are private but serialized, so they can be edited in the
    /// Inspector and are read only through the properties below.
    /// </summary>
    [SerializeField]
    private string TT_AdId_Android;
    [SerializeField]
    private string TT_BannerCodeID_Android;
    [SerializeField]
    private string TT_CubeCodeID_Android;
    [SerializeField]
    private string TT_InterteristalCodeID_Android;
    [SerializeField]
    private string TT_FullScreenVideoCodeID_Android;
    [SerializeField]
    private string TT_RewardVideoCodeID_Android;

    /// <summary>
    /// The _IOS group mirrors the Android fields one for one.
    /// </summary>
    [Space(10)]
    [SerializeField]
    private string TT_AppName_IOS;
    [SerializeField]
    private string TT_AdId_IOS;
    [SerializeField]
    private string TT_BannerCodeID_IOS;
    [SerializeField]
    private string TT_CubeCodeID_IOS;
    [SerializeField]
    private string TT_InterteristalCodeID_IOS;
    [SerializeField]
    private string TT_FullScreenVideoCodeID_IOS;
    [SerializeField]
    private string TT_RewardVideoCodeID_IOS;


    //谷歌
    //Android
    [Space(20)]
    [SerializeField]
    private string GoogleAD_appId_Android;
    [SerializeField]
    private string GoogleAD_adUnitId_Banner_Android;
    [SerializeField]
    private string GoogleAD_adUnitId_Interstitial_Android;
    [SerializeField]
    private string GoogleAD_adUnitId_RewardVideo_Android;

    //IOS
    [Space(10)]
    [SerializeField]
    private string GoogleAD_appId_IOS;
    [SerializeField]
    private string GoogleAD_adUnitId_Banner_IOS;
    [SerializeField]
    private string GoogleAD_adUnitId_Interstitial_IOS;
    [SerializeField]
    private string GoogleAD_adUnitId_RewardVideo_IOS;

    //接口
    public string TT_AppName
    {
        get
        {
            // Each property below returns the _Android field of the same base name.
            return TT_AppName_Android;
        }
    }

    public string TT_AdId
    {
        get
        {
            return TT_AdId_Android;
        }
    }

    public string TT_BannerCodeID
    {
        get
        {
            return TT_BannerCodeID_Android;
        }
    }

    public string TT_CubeCodeID
    {
        get
        {
            return TT_CubeCodeID_Android;
        }
    }

    public string TT_InterteristalCodeID
    {
        get
        {
            return TT_InterteristalCodeID_Android;
        }
    }

    public string TT_FullScreenVideoCodeID
    {
        get
        {
            return TT_FullScreenVideoCodeID_Android;
        }
    }

    public string TT_RewardVideoCodeID
    {
        get
        {
            return TT_RewardVideoCodeID_Android;
        }
    }




    public string GoogleAD_appId
    {
        get
        {
            return GoogleAD_appId_Android;
        }
    }

    public string GoogleAD_adUnitId_Banner
    {
        get
        {
            return GoogleAD_adUnitId_Banner_Android;
        }
    }

    public string GoogleAD_adUnitId_Interstitial
    {
        get
        {
            return GoogleAD_adUnitId_Interstitial_Android;
        }
    }


    public string GoogleAD_adUnitId_RewardVideo
    {
        get
        {
            return GoogleAD_adUnitId_RewardVideo_Android;
        }
    }

    /// <summary>
    /// Unity_Ad_GameId_Android and Unity_Ad_GameId_IOS are public, so other code can read them
    /// directly, unlike the private TT_ and GoogleAD_ fields.
    /// </summary>
    public string Unity_Ad_GameId
    {
        get {
            return Unity_Ad_GameId_Android;
        }
    }
}
