/*
 * Shows paid hints for the current level, one page per sprite in the Resources folder named Tips
 * plus the level number. Clicking the hint button first checks or buys access to the current page
 * through CheckPermission. That check spends 5 from the "Counts" preference or opens the gold
 * panel, and only after it passes is the panel built or reopened. The panel is created on first
 * use and reused, and activeTipsID persists between openings, so the player returns to the last
 * page read. Paging forward runs the same check, so each new page is bought separately unless the
 * whole level is marked bought, and closing the panel counts toward an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 提示系统
/// </summary>
public class Tips : MonoBehaviour
{
    /// <summary>
    /// 提示面板
    /// </summary>
    GameObject tipsPanel;
    /// <summary>
    /// 购买面板
    /// </summary>
    GameObject panel;

    /// <summary>
    /// 上一提示按钮
    /// </summary>
    GameObject btn_Last;
    /// <summary>
    /// 下一提示按钮
    /// </summary>
    GameObject btn_Next;
    /// <summary>
    /// 关闭提示面板
    /// </summary>
    GameObject btn_Close;
    /// <summary>
    /// 提示图片
    /// </summary>
    Image ima_Tips;
    /// <summary>
    /// 提示文本
    /// </summary>
    Text text_Tips;
    /// <summary>
    /// 提示页数
    /// </summary>
    Text text_TipsPage;
    /// <summary>
    /// Cached TipsShop transform, found or created by ShowBuyTipsPanel.
    /// </summary>
    Transform tr;

    /// <summary>
    /// Number of panel closes between interstitial ads; with 4, the fourth close shows one if an ad
    /// is ready.
    /// </summary>
    public int closeCount = 4;
    /// <summary>
    /// 目前读到的提示id
    /// </summary>
    private int activeTipsID;
    /// <summary>
    /// 当前关卡提示总数
    /// </summary>
    private int totalPage;
    /// <summary>
    /// Closes since the last interstitial. It is reset only when an ad is actually shown, so when
    /// none is ready the next close tries again.
    /// </summary>
    private int nowCount;

    void Start()
    {
        //因为可见状态不变，所以在start中绑定单击事件
        GetComponent<Button>().onClick.AddListener(() => { ClickTheTipsButton(); });
        // The page count is the number of sprites found in the level's folder. UnloadUnusedAssets
        // then releases them, since only the count is kept.
        totalPage = Resources.LoadAll<Sprite>("Tips" + GameStart.level).Length;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 单击提示按钮
    /// </summary>
    public void ClickTheTipsButton()
    {
        SoundsManager.PLaySound_Bubble();
        // Checks the page held in activeTipsID. On failure the panel is not shown and the gold
        // panel opens instead.
        if (CheckPermission(activeTipsID))
        {
            ShowTipsPanel();
        }

        // Runs whether or not access was granted.
        if (ADManager.Instance.IsBannerReady)
        {
            ADManager.Instance.ShowBanner();
        }
    }
    /// <summary>
    /// 显示提示面板
    /// </summary>
    private void ShowTipsPanel()
    {
        if (tipsPanel == null)
        {
            // Built once. The Find paths must match child names in the TipsPanel prefab, and
            // listeners are added only here, so later openings do not duplicate them.
            tipsPanel = PanelManager.GetInstance().Load("", "TipsPanel", PanelManager.GetInstance().tipsRoot);
            btn_Last = tipsPanel.transform.Find("Last").gameObject;
            btn_Next = tipsPanel.transform.Find("Next").gameObject;
            btn_Close = tipsPanel.transform.Find("Close").gameObject;
            ima_Tips = tipsPanel.transform.Find("TipsPic").GetComponent<Image>();
            text_Tips = tipsPanel.transform.Find("TipsText").GetComponent<Text>();
            text_TipsPage = tipsPanel.transform.Find("PageText").GetComponent<Text>();
            text_Tips.font = Resources.Load<Font>("AaWanWan");

            btn_Last.GetComponent<Button>().onClick.AddListener(() => { ClickLastTipsButton(); });
            btn_Next.GetComponent<Button>().onClick.AddListener(() => { ClickNextTipsButton(); });
            btn_Close.GetComponent<Button>().onClick.AddListener(() => { CloseTipsPanel();
                // The count and ad check belong to the close button only, not to closes triggered
                // by CheckPermission.
                nowCount++;
                if (nowCount >= closeCount)
                {
                    if (ADManager.Instance.IsInterstitialReady)
                    {
                        ADManager.Instance.ShowIntersect();
                        nowCount = 0;
                    }
                    
                }});
        }

        ShowAndHideNextLast();
        if (ima_Tips.sprite == null)
        {
            ima_Tips.sprite = Resources.Load<Sprite>("Tips" + GameStart.level + "/T" + activeTipsID);
        }
        if (text_Tips.text == string.Empty)
        {
            string s = new TipsInfo(GameStart.level, activeTipsID + 1, Application.systemLanguage).total;
            if (ReadXml.tipsAll.ContainsKey(s))
            {
                text_Tips.text = ReadXml.tipsAll[s];
            }
            else
            {
                Debug.Log("not exist key");
            }
        }
        // Reloads the image, text and page label for activeTipsID, so the view matches the current
        // page even when the checks above found content already set.
        UpdateTipsContent();

        UIDO.UpdateGoldText();

        // The root is activated before the tween so the panel is visible while it grows from zero
        // to full size over 0.6 s with an overshoot.
        PanelManager.GetInstance().tipsRoot.gameObject.SetActive(true);
        tipsPanel.transform.localScale = Vector3.zero;
        tipsPanel.transform.DOScale(1f, 0.6f).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// 关闭提示面板
    /// </summary>
    private void CloseTipsPanel()
    {
        ADManager.Instance.HideBanner();

        if (tipsPanel != null)
        {
            // The root is deactivated only in OnComplete, after the 0.4 s shrink finishes. If the
            // panel was never built, only the banner is hidden.
            tipsPanel.transform.DOScale(0f, 0.4f).OnComplete(()=>
            {
                PanelManager.GetInstance().tipsRoot.gameObject.SetActive(false);
            }).SetEase(Ease.InBack);
        }
    }

    /// <summary>
    /// 单击下一页
    /// </summary>
    private void ClickNextTipsButton()
    {
        // The next page is confirmed or bought before moving. If that fails, activeTipsID stays
        // put and the gold panel opens.
        if (CheckPermission(activeTipsID + 1))
        {
            activeTipsID++;
            UpdateTipsContent();
        }
        ShowAndHideNextLast();
    }
    /// <summary>
    /// 单击上一页
    /// </summary>
    private void ClickLastTipsButton()
    {
        // There is no bound check here, but the Last button is hidden on page 0, so the button
        // only reaches this from page 1 or later.
        activeTipsID --;
        UpdateTipsContent();
        ShowAndHideNextLast();
    }

    /// <summary>
    /// 更新页面内容
    /// </summary>
    private void UpdateTipsContent()
    {
        // Sprites are named from activeTipsID while text keys use activeTipsID + 1, so page 0
        // shows sprite T0 with the text for tip 1.
        ima_Tips.sprite = Resources.Load<Sprite>("Tips" + GameStart.level + "/T" + activeTipsID);
        string s= new TipsInfo(GameStart.level, activeTipsID + 1, Application.systemLanguage).total;
        if (ReadXml.tipsAll.ContainsKey(s))
        {
            text_Tips.text = ReadXml.tipsAll[s];
        }
        else
        {
            Debug.Log("not exist key__" + s);
        }
        // Example: activeTipsID 1 with 3 sprites gives "2/3".
        text_TipsPage.text = (activeTipsID + 1)+ "/" + totalPage;
    }

    /// <summary>
    /// 更新前后按钮显示
    /// </summary>
    private void ShowAndHideNextLast()
    {
        // With totalPage 3, page 0 hides Last, page 2 hides Next and page 1 shows both; with a
        // single page both buttons are hidden.
        if (activeTipsID == 0)
        {
            btn_Last.SetActive(false);
        }
        else
        {
            btn_Last.SetActive(true);
        }

        if (activeTipsID == totalPage - 1)
        {
            btn_Next.SetActive(false);
        }
        else
        {
            btn_Next.SetActive(true);
        }
    }
    
    /// <summary>
    /// 检查是否允许查看
    /// </summary>
    /// <param name="id">要查看的提示id</param>
    /// <returns></returns>
    private bool CheckPermission(int id)
    {
        //已购买，则返回true
        string s = "TipsG" + GameStart.level + "T" + id;
        Debug.Log(s+":"+PlayerPrefs.GetInt(s));
        Debug.Log("TipsG" + GameStart.level + ":" + PlayerPrefs.GetInt("TipsG" + GameStart.level));
        // Access is granted if either the per-page key (TipsG3T0 for level 3, page 0) or the
        // whole-level key (TipsG3) holds the Bought value.
        if (PlayerPrefs.GetInt(s) == (int) Prefs.Bought|| PlayerPrefs.GetInt("TipsG" + GameStart.level) == (int) Prefs.Bought)
        {
            return true;
        }
        //未购买，但购买提示的钱够
        if (PlayerPrefs.GetInt("Counts") >= 5)
        {
            // Deducts the 5-point cost and marks the page bought, so later checks pass without
            // charging again; for example, 12 in Counts leaves 7.
            PlayerPrefs.SetInt("Counts",PlayerPrefs.GetInt("Counts")-5);
            PlayerPrefs.SetInt(s, (int) Prefs.Bought);
            SaveBuy.instance.Save(s);
            UIDO.UpdateGoldText();
            return true;
        }
        //否则，设置false，打开提示购买面板
        CloseTipsPanel();
        // CloseTipsPanel has already hidden the banner and any open hint panel before the gold
        // panel appears.
        PanelManager.GetInstance().ShowCreateGoldPanel();
        return false;
    }

    /// <summary>
    /// 跳转首充
    /// </summary>
    private void BuyTips()
    {
        DoRotate.ShowRotate();
        PurchaseProcess.BuyGolds();
    }

    /// <summary>
    /// 显示购买提示面板
    /// </summary>
    private void ShowBuyTipsPanel()
    {
        SoundsManager.PlaySound_OpenTool();
        PanelManager.GetInstance().shopRoot.gameObject.SetActive(true);
        // Looks up an existing TipsShop child first, so the shop is created and its buttons wired
        // only once. Later calls just reactivate and re-animate it.
        tr = PanelManager.GetInstance().shopRoot.Find("TipsShop");
        if (tr == null)
        {
            GameObject obj = PanelManager.GetInstance().Load(string.Empty, "TipsShop",
                PanelManager.GetInstance().shopRoot);
            tr = obj.transform;
            tr.Find("Panel/Image_you/BuyLevelTips").GetComponent<Button>().onClick.AddListener(()=>{BuyTips();});
            tr.Find("Panel/Image_you/BuyAllTips").GetComponent<Button>().onClick.AddListener(() => {
            PurchaseProcess.BuyAllTips(); });
            Debug.Log("buttonSet");
        }
        tr.gameObject.SetActive(true);
        tr.localScale = Vector3.zero;
        tr.DOScale(1f,0.8f).SetEase(Ease.OutBack);
    }
}
