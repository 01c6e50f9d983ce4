/*
 * Returns player-facing texts in Chinese, Japanese or English, chosen from
 * Application.systemLanguage. Each public method passes its three translations to ByLanguage, and
 * any other system language gets the English text.
 */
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
        return ByLanguage("每个提示需要5个金币，观看一次视频可获得3个金币",
            "ヒント1つにつき5コイン、動画を1本見ると3コインもらえます",
            "Each hint costs 5 coins. Watch a video to get 3 coins.");
    }

    /// <summary>
    /// 视频未加载好
    /// </summary>
    public static string ADNotReady()
    {
        return ByLanguage("暂时没有可观看的视频，请稍后再试",
            "今は見られる動画がありません。しばらくしてからもう一度お試しください",
            "No video is ready yet. Please try again later.");
    }

    /// <summary>
    /// 按系统语言选择文本，其他语言用英文
    /// </summary>
    static string ByLanguage(string chinese, string japanese, string english)
    {
        // All three Chinese variants, simplified, traditional and generic, give the same Chinese
        // text.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                return chinese;
            case SystemLanguage.Japanese:
                return japanese;
            default:
                return english;
        }
    }
}
