/*
 * Shows one of three language variants according to the system language. All three are hidden
 * first; then the Chinese one is shown for any Chinese setting, the Japanese one for Japanese, and
 * the English one for every other language.
 */
using UnityEngine;

public class ShowByLanguage : MonoBehaviour
{
    public GameObject chinese;
    public GameObject english;
    public GameObject japanese;
    void Start()
    {
        // Any slot may be null and is skipped.
        if (chinese != null)
        {
            chinese.SetActive(false);
        }
        if (english != null)
        {
            english.SetActive(false);
        }
        if (japanese != null)
        {
            japanese.SetActive(false);
        }

        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                {
                    if (chinese != null)
                        chinese.SetActive(true);
                    break;
                }
            case SystemLanguage.Japanese:
                if (japanese != null)
                    japanese.SetActive(true);
                break;
            default:
                if (english != null)
                    english.SetActive(true);
                break;
        }
    }
}
