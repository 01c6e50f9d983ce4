/*
 * Creates on demand a single UI controller and hands out children of the scene's /Canvas/Panel as
 * roots for main screens, secondary pages, tool use, tips, shop and no-video panels. Load takes a
 * panel from under one of those roots, or makes it from a Resources prefab, and shows it. The
 * UnLoad and Fade methods hide or destroy those children with DOTween fades and scales. The static
 * roots are set only inside GetInstance, so it must run before any static method here is used. The
 * shop and no-video panels are built once, get their button listeners then, and scale in on every
 * open.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelManager : MonoBehaviour
{
    static GameObject obj;
    static PanelManager instance;
    public static Transform mainRoot,pageRoot,panel;
    public Transform usingRoot,tipsRoot,shopRoot,noVideoRoot;
    public Transform closeSecondary,closeSecondaryBG;
    bool closingSecondary;

    [HideInInspector]
    public GameObject showingMain,BackToMain;
    //=============================================
    public static PanelManager GetInstance()
    {
        // Creates the holder object and caches the roots by fixed child names; Transform.Find
        // returns null for a missing name, so a missing "BackToMain" makes the .gameObject access
        // throw.
        if (instance == null)
        {
            obj = new GameObject();
            obj.name = "UIPanelControl";
            instance = obj.AddComponent(typeof(PanelManager)) as PanelManager;
            panel = GameObject.Find("/Canvas/Panel").transform;
            mainRoot = panel.Find("Mains");
            pageRoot = panel.Find("Secondary");
            instance.usingRoot = panel.Find("Using");
            instance.tipsRoot = panel.Find("TipsRoot");
            instance.shopRoot = panel.Find("ShopRoot");
            instance.BackToMain = panel.Find("BackToMain").gameObject;
            instance.noVideoRoot = panel.Find("noVideoRoot");
        }
        // Runs on every call, not only the first, so each GetInstance call inside a loop below
        // also asks Unity to unload unused assets.
        Resources.UnloadUnusedAssets();
        return instance;
    }
	//=======================加载界面=========================
	public GameObject	Load (string folderName, string name, Transform tr)
	{
		// Opening a secondary page shows the back button, creating it from the "BackToMain" prefab
		// if the cached reference is gone; loading a main screen first hides whichever main screen
		// is showing.
		if (tr == pageRoot)
		{
			if (BackToMain == null)
			{
                GameObject obj = Instantiate (Resources.Load ("BackToMain") as GameObject, GameObject.Find ("/Canvas/Panel").transform, false);
                obj.name = "BackToMain";
                BackToMain = obj;
			}
			BackToMain.SetActive (true);
		}
		else if (tr == mainRoot)
		{
			UnLoadMain ();
		}

        // An existing child with the same name is reused, so a panel is only created from its
        // prefab the first time it is loaded.
        GameObject findWant = tr.Find (name) == null ? null : tr.Find (name).gameObject;
		if (findWant == null)
		{
			if (string.IsNullOrEmpty(folderName))//===名字为空，代表不是文件夹结构
			{
				findWant = Instantiate (Resources.Load<GameObject> (name), tr, false);
			}
			else
			{
				// With a folder, the Resources path is "folder/name", e.g. Load("UI", "Shop", tr)
				// loads "UI/Shop"; passing false keeps the prefab's local layout under tr.
				findWant = Instantiate (Resources.Load<GameObject> (folderName + "/" + name), tr, false);
			}
		}

		tr.gameObject.SetActive (true);
		findWant.gameObject.SetActive (true);
		// Instantiate names the copy "name(Clone)", and renaming it back lets the Find above reuse
		// it on the next Load.
		findWant.name = name;

        GameSave.instance.OpenOjs();
        GameSave.instance.DeletOjs();
        GameSave.instance.FalseOjs();

        return findWant;
	}

    private IEnumerator DestoryObj(GameObject obj, float time)
    {
        // The callers pass 0.4s, which is longer than the 0.2s fade that FadeTrs_Hide starts, so
        // the object fades out before it is destroyed.
        yield return new WaitForSeconds(time);
        Destroy(obj);
    }

    //=============================隐藏界面===========================
    public static void UnLoadScenes(bool destory)
    {
        // While the single-panel fade below is running, further calls are ignored until its OnKill
        // clears the flag.
        if (instance.closingSecondary)
            return;

        // With no closeSecondary set, every active page is faded out; in destroy mode, all but
        // child 0 are also destroyed after the fade, so child 0 stays for reuse.
        if (destory && instance.closeSecondary == null)
        {
            for (int i = 0; i < pageRoot.childCount; i++)
            {
                Transform tr = pageRoot.GetChild(i);
                if (tr.gameObject.activeInHierarchy)
                {
                    FadeTrs_Hide(tr, false);
                    if (i > 0)
                        GetInstance().StartCoroutine(GetInstance().DestoryObj(tr.gameObject, .4f));
                }
            }
            instance.BackToMain.SetActive(false);
            return;
        }
        else if (instance.closeSecondary == null)
        {
            // Needs a "VagueMain" child with an Image; its alpha drops to 0 at once instead of
            // fading.
            Image bgMask = pageRoot.Find("VagueMain").GetComponent<Image>();
            bgMask.color = new Color(bgMask.color.r, bgMask.color.g,bgMask.color.b, 0);
            for (int i = 0; i < pageRoot.childCount; i++)
            {
                Transform tr = pageRoot.GetChild(i);
                if (tr.gameObject.activeInHierarchy)
                {
                    FadeTrs_Hide(tr, false);
                }
            }
            instance.BackToMain.SetActive(false);
            return;
        }
		else
		{
			// Only the one panel in closeSecondary fades out over 0.1s; its colour is saved first
			// and put back in OnKill, which DOTween also runs after a normal completion, so the
			// panel is fully opaque when shown again.
			instance.closingSecondary = true;
			Transform tr= instance.closeSecondary;
			tr.DOKill();
			instance.closeSecondary = null;
            Color Nc = tr.GetComponent<Image>().color;
            tr.GetComponent<Image>().DOFade(0, .1f).OnKill(delegate ()
			{
				tr.gameObject.SetActive(false);
				instance.closingSecondary = false;
				tr.GetComponent<Image>().color = Nc;
			});
		}

		// Reached only from the closeSecondary branch, because the other two branches return
		// early.
		if (instance.closeSecondaryBG != null)
		{
			Transform tr= instance.closeSecondaryBG;
			instance.closeSecondaryBG = null;
			Image ima = tr.GetComponent<Image>();
			ima.DOKill();
            Color ec = ima.color;
            ima.DOFade(0, .2f).SetEase(Ease.Linear).OnKill(delegate ()
			{
				ima.color = ec;
                ima.gameObject.SetActive(false);
			});
		}


	}

    /// <summary>
    /// Callers pass false for the top object; the recursion passes true for descendants, so they
    /// stay active under their now-inactive parent and reappear with it. Each faded graphic gets
    /// its colour restored, so it shows at full alpha again later.
    /// </summary>
    public static void FadeTrs_Hide(Transform tr, bool active)
    {
        if (tr.gameObject.activeInHierarchy)
        {
            MaskableGraphic ima = tr.GetComponent<MaskableGraphic>();
            ima.DOKill();
            if (ima != null)
            {
                Color ec = ima.color;
                ima.DOFade(0, .2f).OnKill(delegate ()
                {
                    tr.gameObject.SetActive(active);
                    ima.color = ec;
                });
            }
            else
            {
                // Objects without a graphic have nothing to fade, and this 0.2s tween only times
                // when the object is deactivated, in step with the fades.
                tr.DOScaleZ(1, .2f).OnComplete(delegate ()
                {
                    tr.gameObject.SetActive(active);
                });
            }
            //=========下面的UI都关闭===================
            if (tr.childCount > 0)
            {
                for (int j = 0; j < tr.childCount; j++)
                {
                    FadeTrs_Hide(tr.GetChild(j), true);
                }
            }
        }
    }


    public static void UnLoadUsingTools(bool activeRoot)
    {
        Tools.instance.readingGlass.gameObject.SetActive(false);
        // Starts at 1, so child 0 of the using root is never scaled away or destroyed; the root's
        // active state is set only if at least one active child gets this tween.
        for (int i = 1; i < instance.usingRoot.childCount; i++)
        {
			Transform tr = instance.usingRoot.GetChild (i);
            if (tr.gameObject.activeInHierarchy)
            {
				tr.DOScale (0, .4f).SetEase (Ease.InBack).OnKill (delegate ()
                {
					Destroy(tr.gameObject);
					instance.usingRoot.gameObject.SetActive (activeRoot);
				});
			}
		}
	}


    public static void UnLoadMain()
    {
        // Every active main screen is hidden, and showingMain keeps the last one found.
        for (int i = 0; i < mainRoot.childCount; i++)
        {
            if (mainRoot.GetChild(i).gameObject.activeInHierarchy)
            {
                GetInstance().showingMain = mainRoot.GetChild(i).gameObject;
                GetInstance().showingMain.SetActive(false);
            }
        }
    }

    public static void DestoryMains()
    {
        // Destroy takes effect at the end of the frame, so childCount and the indices stay stable
        // during this loop.
        for (int i = 0; i < mainRoot.childCount; i++)
        {
            if (mainRoot.GetChild(i).gameObject.activeInHierarchy)
            {
                GetInstance().showingMain = mainRoot.GetChild(i).gameObject;
                Destroy(GetInstance().showingMain);
            }
        }
    }



    public void ShowCreateGoldPanel()
    {
        Debug.Log("c");
        SoundsManager.PlaySound_OpenTool();
        UIDO.UpdateGoldText();
        GetInstance().shopRoot.gameObject.SetActive(true);
        Transform cgp = GetInstance().shopRoot.Find("CreateGoldPanel");
        // Listeners are attached only when the panel is first created, so reopening does not stack
        // duplicate handlers.
        if (cgp == null)
        {
            GameObject newObj = GetInstance().Load("", "CreateGoldPanel", GetInstance().shopRoot);
            cgp = newObj.transform;
            // The shown count of 3 matches the 3 gold that addGold is given in the reward
            // callback.
            cgp.Find("Getting/Count").GetComponent<Text>().text = "3";

            cgp.Find("Video").GetComponent<Button>().onClick.AddListener(delegate()
            {
                if (!ADManager.Instance.IsRewardVideoReady)//未加载好
                {
                    ShowNoVideoPanel();
                    return;
                }

                ADManager.Instance.ShowRewardVideo(delegate() {
                    ADManager.addGold(3);
                });
            });
            cgp.Find("Panel/Close").GetComponent<Button>().onClick.AddListener(delegate()
            {
                Ease ease = Ease.InBack;
                // The shop root is deactivated only after the 0.5s shrink finishes; the gold text
                // is refreshed at once.
                cgp.DOScale(0, .5f).OnComplete(delegate ()
                {
                    GetInstance().shopRoot.gameObject.SetActive(false);
                    cgp.gameObject.SetActive(false);
                }).SetEase(ease);
                UIDO.UpdateGoldText();
                Debug.Log("close");
            });
        }
        cgp.gameObject.SetActive(true);
        // Every open restarts from scale 0 and grows to 1 over 0.8s with an overshoot.
        cgp.localScale = Vector3.zero;
        cgp.DOScale(1, .8f).SetEase(Ease.OutBack);

        // The explanation text is chosen once, when the panel opens, from the ad's readiness at
        // that moment.
        if (ADManager.Instance.IsRewardVideoReady)//加载好了
        {
            cgp.Find("Explain/Text").GetComponent<Text>().text = Language.GetEachTipsText();
        }
        else
        {
            cgp.Find("Explain/Text").GetComponent<Text>().text = Language.ADNotReady();
        }
    }


    
    /// <summary>
    /// Uses nvp from ShowNoVideoPanel, so it only works after that has run at least once.
    /// </summary>
    public void hideNoVideoPanel( )
    {
        Ease ease = Ease.InBack;
        nvp.DOScale(0, .5f).OnKill(()=> {
            Debug.Log(2);
            GetInstance().noVideoRoot.gameObject.SetActive(false);
            nvp.gameObject.SetActive(false);
        }).SetEase(ease);
    }
    

    Transform nvp;

    public void ShowNoVideoPanel()
    {
        SoundsManager.PlaySound_OpenTool();
        GetInstance().noVideoRoot.gameObject.SetActive(true);
        nvp = GetInstance().noVideoRoot.Find("noVideoPanel");
        if (nvp == null)
        {
            GameObject newObj = GetInstance().Load("", "noVideoPanel", GetInstance().noVideoRoot);
            nvp = newObj.transform;
            nvp.Find("Panel/close").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                hideNoVideoPanel();
            });
        }
        nvp.gameObject.SetActive(true);
        nvp.localScale = Vector3.zero;
        nvp.DOScale(1, .8f).SetEase(Ease.OutBack);
    }
}
