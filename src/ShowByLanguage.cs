using UnityEngine;

public class ShowByLanguage : MonoBehaviour
{
    public GameObject chinese;
    public GameObject english;
    public GameObject japanese;
    void Start()
    {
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
                    chinese.SetActive(true);
                    break;
                }
            case SystemLanguage.Japanese:
                japanese.SetActive(true);
                break;
            default:
                english.SetActive(true);
                break;
        }
    }
}
