using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 界面动画控制脚本
/// </summary>
public class UIDO : MonoBehaviour
{
    public static List<Text> GoldTextAll = new List<Text>();
    public static string pjAddress = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=0000000000";
    public static string moreGameAddress = "https://itunes.apple.com/cn/developer/sample-developer/id0000000000";
    private void Start()
    {
        if (name == "CountText")
        {
            AddGoldText(transform);
        }
    }

    public void CloseTips()
    {
        PanelManager.GetInstance().tipsRoot.gameObject.SetActive(false);
    }
    /// <summary>
    /// 关闭使用道具面板
    /// </summary>
    public void CloseUsing()
    {
        CloseUse();
    }

    public static void CloseUse()
    {
        Tools.instance.UnUsingTools();
        PanelManager.UnLoadUsingTools(false);
    }

    /// <summary>
    /// 访问更多游戏
    /// </summary>
    public void MoreGame()
    {
        ToMoreGame();
    }
    /// <summary>
    /// 访问更多游戏
    /// </summary>
    public static void ToMoreGame()
    {
        Application.OpenURL(moreGameAddress);
    }

    /// <summary>
    /// 评价
    /// </summary>
    public static void ToPJ()
    {
        if (PJSwitch.switchOpen)
        {
            if (PlayerPrefs.GetInt("HavePJ")!=(int)Prefs.Bought)
            {
                PlayerPrefs.SetInt("Counts",PlayerPrefs.GetInt("Counts")+5);
            }
        }
        Application.OpenURL(pjAddress);
        PlayerPrefs.SetInt("HavePJ",(int)Prefs.Bought);

        if (SaveBuy.instance != null)
        {
            SaveBuy.instance.Save("HavePJ");
        }

        UpdateGoldText();

    }

    public void PJ()
    {
        ToPJ();
    }

    /// <summary>
    /// 返回菜单界面
    /// </summary>
    /// <param name="destory">
    /// false 不销毁
    /// true  销毁
    /// </param>
    public void BackToMain(bool destory)
    {
        PanelManager.UnLoadScenes(destory);
        SoundsManager.PlaySound_Back();
    }

    /// <summary>
    /// 关闭自己
    /// </summary>
    public void CloseMyself()
    {
        Destroy(gameObject);
    }

    public static void AddGoldText(Transform t)
    {
        GoldTextAll.Add(t.GetComponent<Text>());
        UpdateGoldText();
    }
    public static void UpdateGoldText()
    {
        foreach (var v in GoldTextAll)
        {
            if (v.IsDestroyed() || v==null)
            {
                continue;
            }
            v.text = "X" + PlayerPrefs.GetInt("Counts");
        }
    }

    /// <summary>
    /// 返回菜单
    /// </summary>
    public void BackToMenu()
    {
        SceneManager.LoadScene(0);
    }
    /// <summary>
    /// 按子物体顺序使用scale动画打开
    /// </summary>
    /// <param name="go">父物体</param>
    public void ShowByScale(GameObject go)
    {
        SoundsManager.PlaySound_OpenTool();
        go.SetActive(true);
        if (go.transform.childCount > 0)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Transform child = go.transform.GetChild(i);
                child.localScale = Vector3.zero;
                child.DOScale(1f, 0.6f).SetEase(Ease.OutBack);
            }
        }
        else
        {
            go.transform.localScale = Vector3.zero;
            go.transform.DOScale(1f, 0.6f).SetEase(Ease.OutBack);
        }
    }
    /// <summary>
    /// 关闭父物体
    /// </summary>
    /// <param name="parent">0为自己，数字代表为第几个父物体</param>
    public void CloseParent(int parent)
    {
        SoundsManager.PLaySound_Bubble();
        switch (parent)
        {
            default:
                return;
            case 0:
                transform.gameObject.SetActive(false);
                break;
            case 1:
                transform.parent.gameObject.SetActive(false);
                break;
            case 2:
                transform.parent.parent.gameObject.SetActive(false);
                break;
            case 3:
                transform.parent.parent.parent.gameObject.SetActive(false);
                break;
            case 4:
                transform.parent.parent.parent.parent.gameObject.SetActive(false);
                break;

        }
    }
    /// <summary>
    /// 进入游戏
    /// </summary>
    public void PlayGame(int level)
    {
        Menu.PlayGame(level);
    }

    /// <summary>
    /// 打开链接
    /// </summary>
    public void OpenHttp(string url)
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// 分享游戏
    /// </summary>
    public void ShowSharePanel()
    {
        Transform par = GameObject.Find("/Canvas/Panel").transform;
        Instantiate(Resources.Load("SharePanel"), par, false);
    }

    /// <summary>
    /// 清除数据，除了金币
    /// </summary>
    public void ClearData()
    {
        string[] all=SaveBuy.instance.GetBuys();
        int counts = PlayerPrefs.GetInt("Counts");
        string buys = PlayerPrefs.GetString("SaveBuy");
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Counts",counts);
        PlayerPrefs.SetString("SaveBuy",buys);
        Steps.ClearSteps();
        foreach (var allWant in all)
        {
            Debug.Log(allWant);
            PlayerPrefs.SetInt(allWant,(int)Prefs.Bought);
        }
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            SceneManager.LoadScene(0);
        }
    }
    public void ShowClearDataPanel()
    {
        var clearPanel = Instantiate(Resources.Load<GameObject>("ClearDataPanel"), GameObject.Find("/Canvas/Panel").transform, false);
        clearPanel.transform.localScale = Vector3.zero;
        clearPanel.transform.DOScale(1f,0.2f).SetEase(Ease.OutBack);
    }

    public void WatchUnityAD()
    {

    }
    public void ShowAboutMe()
    {
        Creator.New("AboutMe");
    }

    public void NextLevel()
    {
        PlayerPrefs.SetInt("Level"+GameStart.level,(int)Prefs.Bought);
        PlayerPrefs.SetInt("GameStart",GameStart.level+1);
        PlayGame(GameStart.level + 1);
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
