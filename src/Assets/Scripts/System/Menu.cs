/*
 * Drives the level-select menu. Start records the level buttons' resting positions, wires the menu
 * buttons, and gates levels 2 and 3 on saved PlayerPrefs flags, showing a buy button and an unlock
 * dialog while they are locked. Clicking a playable level goes through PlayGame, which resets the
 * per-second callbacks, stores the level in GameStart and loads scene 1. ClosePlay tweens the
 * level buttons back to the recorded positions and then swaps the level panel for the main menu.
 * The static instance is set in Start, so it stays null until this menu has started.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu:MonoBehaviour{
    public Transform SM, LC, L1, L2, L3, L4, Close;
    public Transform P1, P2, P3;
    public static Menu instance;
    public GameObject unLockText, blackBG;
    /// <summary>
    /// Resting positions of L1 to L3, captured in Start before any tween runs, so ClosePlay has a
    /// target to move back to.
    /// </summary>
    private Vector3 raw1, raw2, raw3;
    void Start()
    {
        // Writes back the stored value, which is 0 when the key is missing, so the Counts key
        // exists from the first launch on.
        PlayerPrefs.SetInt("Counts", PlayerPrefs.GetInt("Counts"));

        raw1 = L1.transform.position;
        raw2 = L2.transform.position;
        raw3 = L3.transform.position;

        instance = this;
        unLockText.transform.Find("Close").GetComponent<Button>().onClick.AddListener(() =>
        {
            unLockText.SetActive(false);
        });
        Close.GetComponent<Button>().onClick.AddListener(() =>
        {
            ClosePlay();
        });
        L1.GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayGame(1);
        });
        //Unlock level2
        if (PlayerPrefs.GetInt("LevelOpen2") != 6)
        {
            L2.GetComponent<Button>().onClick.AddListener(() =>
            {
                ShowUnLockText(2);
            });
            // While the level is locked, its own Buy child is shown and buys directly, while
            // clicking the level itself opens the unlock dialog.
            L2.Find("Buy").gameObject.SetActive(true);
            L2.Find("Buy").GetComponent<Button>().onClick.AddListener(() => {
                PurchaseProcess.BuyLevels(2);
            });
        }
        else
        {
            UnlockLevel2();
        }
        //Unlock level3
        if (PlayerPrefs.GetInt("LevelOpen3") != 6)
        {
            L3.GetComponent<Button>().onClick.AddListener(() => {
                ShowUnLockText(3);
                });
            L3.Find("Buy").gameObject.SetActive(true);
            L3.Find("Buy").GetComponent<Button>().onClick.AddListener(() => {
                PurchaseProcess.BuyLevels(3);
            });
        }
        else
        {
            UnlockLevel3();
        }
        SM.Find("Play").GetComponent<Button>().onClick.AddListener(() => { ClickPlay(); });
        SM.Find("ADS").GetComponent<Button>().onClick.AddListener(() => { PurchaseProcess.BuyAD(); });
    }
    public static void PlayGame(int level)
    {
        // Both per-second callbacks are replaced by empty actions, so any handlers set earlier are
        // dropped before the new scene loads.
        EachSecondsDo.DoSeconds3_NotDoing = () => { };
        EachSecondsDo.DoSeconds5 = () => { };
        SoundsManager.PlaySound_Pick();
       
        // The level is stored before LoadScene so the loaded scene can read it from GameStart.
        GameStart.level = level;
        SceneManager.LoadScene(1);

    }

    void ShowUnLockText(int level)
    {
        unLockText.SetActive(true);
        Button b = unLockText.transform.Find("Buy").GetComponent<Button>();
        // The dialog's Buy button is shared by every level, so old listeners are cleared first;
        // without this, each opening would stack another purchase handler. A level other than 2, 3
        // or 4 leaves the button with no handler.
        b.onClick.RemoveAllListeners();
        if (level == 2)
        {
            b.onClick.AddListener(() => {
                PurchaseProcess.BuyLevels(2);
                unLockText.SetActive(false);
            });
        }else if (level == 3)
        {
            b.onClick.AddListener(() => {
                PurchaseProcess.BuyLevels(3);
                unLockText.SetActive(false);
            });
        }
        else if (level == 4)
        {
            b.onClick.AddListener(() => {
                PurchaseProcess.BuyLevels(4);
                unLockText.SetActive(false);
            });
        }
    }
    public void ClickPlay()
    {
        PlayGame(1);
    }
    public void ClosePlay()
    {
        Close.gameObject.SetActive(false);
        // All three tweens take 0.4 s, so the panel swap hung on L3's completion happens once the
        // buttons are back in place.
        L1.transform.DOMove(raw1, 0.4f);
        L2.transform.DOMove(raw2, 0.4f);
        L3.transform.DOMove(raw3, 0.4f).OnComplete(() =>
        {
            LC.gameObject.SetActive(false);
            SM.gameObject.SetActive(true);
            blackBG.SetActive(false);
        });
        SoundsManager.PlaySound_Back();
    }
    public void UnlockLevel2()
    {
        // Drops the locked-state handler that Start added, so a click now only starts the level
        // instead of also opening the unlock dialog.
        L2.GetComponent<Button>().onClick.RemoveAllListeners();
        L2.GetComponent<Button>().onClick.AddListener(()=> { PlayGame(2); });
        L2.Find("Buy").gameObject.SetActive(false);
    }
    public void UnlockLevel3()
    {
        L3.GetComponent<Button>().onClick.RemoveAllListeners();
        L3.GetComponent<Button>().onClick.AddListener(() => { PlayGame(4); });
        L3.Find("Buy").gameObject.SetActive(false);
    }
    public void UnlockLevel4()
    {
        L4.GetComponent<Button>().onClick.RemoveAllListeners();
        L4.GetComponent<Button>().onClick.AddListener(() => { PlayGame(4); });
        L4.Find("Buy").gameObject.SetActive(false);
    }
    private void Update()
    {
        // Keyboard shortcuts: R wipes all saved prefs and the step data, while A to F jump
        // straight into a level, A being level 1, E level 5 and F level 6.
        if (Input.GetKeyDown(KeyCode.R))
        {
            PlayerPrefs.DeleteAll();
            Steps.ClearSteps();
            Debug.Log("delete");
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            PlayGame(1);
        }
        else if (Input.GetKeyDown(KeyCode.B))
        {
            PlayGame(2);
        }
        else if (Input.GetKeyDown(KeyCode.C))
        {
            PlayGame(3);
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            PlayGame(4);
        }
        else if (Input.GetKeyDown(KeyCode.F))
        {
            PlayGame(6);
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            PlayGame(5);
        }
    }

    public void ShowMoreNewGames()
    {
        StartCoroutine(WaitForInfo());
    }

    IEnumerator WaitForInfo()
    {
        // Waits for the info request to finish; the panel is created only when it produced at
        // least one URL.
        yield return GetMoreGameInfo.instance.GetInfo();
        if(GetMoreGameInfo.urls!=null&& GetMoreGameInfo.urls.Length > 0)
        {
            GameObject pf = Resources.Load<GameObject>("MoreGamePanel");
            // Passing false keeps the prefab's local layout relative to the panel instead of
            // preserving its world position.
            Instantiate(pf, GameObject.Find("/Canvas/Panel").transform,false);
        }
    }
}
