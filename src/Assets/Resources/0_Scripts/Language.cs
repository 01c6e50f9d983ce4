using UnityEngine;

/// <summary>
/// 多语言文本
/// </summary>
public class Language
{
    /// <summary>
    /// 金币商店说明：提示5金币，视频3金币
    /// </summary>
    public static string GetEachTipsText()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                return "每个提示需要5个金币，观看一次视频可获得3个金币";
            case SystemLanguage.Japanese:
                return "ヒント1つにつき5コイン、動画を1本見ると3コインもらえます";
            default:
                return "Each hint costs 5 coins. Watch a video to get 3 coins.";
        }
    }

    /// <summary>
    /// 视频未加载好
    /// </summary>
    public static string ADNotReady()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                return "暂时没有可观看的视频，请稍后再试";
            case SystemLanguage.Japanese:
                return "今は見られる動画がありません。しばらくしてからもう一度お試しください";
            default:
                return "No video is ready yet. Please try again later.";
        }
    }
}
