/*
 * Opens a panel prefab through PanelManager when clicked, gated by the tool in use and by required
 * steps. LoadScene hides every pageRoot child but the first, records Step_Add, plays a sound and
 * loads FolderName/LoadAssetName. A main view goes under mainRoot, fades its images in and returns
 * early. A page goes under pageRoot and either zooms out from the clicked object together with
 * BackToMain over the VagueMain backdrop, or fades in recursively through FadeTrs_Show.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class ClickToLoad : MonoBehaviour, IPointerClickHandler
{
    public string FolderName = string.Empty;
    public string LoadAssetName = string.Empty;
    public string usingName;
    public bool IsMain = false;
    public bool doScale = false;
    public List<string> Step_Need;
    public string Step_Add;

    /// <summary>
    /// Cached backdrop. The getter finds "VagueMain" under pageRoot on first use, and again
    /// whenever the cached object has been destroyed, since Unity then compares it equal to null.
    /// </summary>
    private static GameObject _vaguePicture;

    public Sprite vagueMain;

    public static GameObject vaguePicture
    {
        get
        {
            if (_vaguePicture == null)
            {
                _vaguePicture = PanelManager.pageRoot.Find("VagueMain").gameObject;
            }
            return _vaguePicture;
        }
        set { _vaguePicture = value; }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        LoadScene();
    }

    private void Start()
    {
        // When the saved "W1Clean" value equals 6, the names "W1D" and "W1N" are redirected to
        // their "WW" forms; otherwise the names stay as set.
        if (PlayerPrefs.GetInt("W1Clean") == 6)
        {
            if (LoadAssetName == "W1D")
                LoadAssetName = "WW1D";
            if (LoadAssetName == "W1N")
                LoadAssetName = "WW1N";
        }
        else
        {
            Debug.Log("not");
        }
    }

    public void LoadScene()
    {
        // An empty usingName skips the tool check.
        if (usingName != string.Empty && Tools.GetUsingName() != usingName)
            return;
        if (Step_Need.Count > 0)
        {
            if (!Steps.CheckStep(Step_Need))
                return;
        }
        GameObject load;
        // Starting at index 1 keeps the first pageRoot child active while all the others are
        // hidden.
        for (int i = 1; i < PanelManager.pageRoot.childCount; i++)
        {
            PanelManager.pageRoot.GetChild(i).gameObject.SetActive(false);
        }


        // The step is recorded before the load, so it also counts when the main branch returns
        // early.
        if (!string.IsNullOrEmpty(Step_Add))
            Steps.AddStep(Step_Add);

        SoundsManager.PlaySound_LoadPanel();

        if (IsMain)
        {
            PanelManager.DestoryMains();
            load = PanelManager.GetInstance().Load(FolderName, LoadAssetName, PanelManager.mainRoot);
            // Every Image is set transparent and faded to full opacity over 0.2 seconds, whatever
            // its original alpha was.
            foreach (Image item in load.GetComponentsInChildren<Image>())
            {
                var color = item.color;
                item.color = new Color(color.r, color.g, color.b, 0);
                item.DOFade(1, 0.2f).SetEase(Ease.InOutQuart);
            }
            // If BackToMain is showing, open pages are unloaded with true.
            if (PanelManager.GetInstance().BackToMain.activeInHierarchy)
                PanelManager.UnLoadScenes(true);
            return;
        }
        else
        {
            load = PanelManager.GetInstance().Load(FolderName, LoadAssetName, PanelManager.pageRoot);
        }

        if (doScale)
        {
            var backToMain = PanelManager.GetInstance().BackToMain;
            // BackToMain's position is read before both objects are moved to the clicked object,
            // so the zoom travels from the click point to where BackToMain was.
            var target = backToMain.transform.position;
            vaguePicture.SetActive(true);
            var vageImage = vaguePicture.GetComponent<Image>();
            if (vagueMain != null && vageImage.sprite != vagueMain)
            {
                vageImage.sprite = vagueMain;
            }
            var mbg = backToMain.GetComponent<Image>();
            vageImage.DOFade(1, 0.6f);
            var loadImage = load.GetComponent<Image>();
            if (loadImage != null)
            {
                loadImage.color = Color.clear;
                loadImage.DOColor(Color.white, 0.8f);
            }
            if (mbg != null)
            {
                mbg.color = Color.clear;
                mbg.DOColor(Color.white, 0.6f);
            }
            load.transform.position = transform.position;
            backToMain.transform.position = transform.position;
            load.transform.DOMove(target, 0.4f);
            backToMain.transform.DOMove(target, 0.4f);
            // X and Y scale start at 0 and Z scale takes the panel's world z. DOScale then brings
            // all three axes to 1 over 0.8 seconds, while the move takes 0.4.
            load.transform.localScale = new Vector3(0, 0, load.transform.position.z);
            backToMain.transform.localScale = new Vector3(0, 0, load.transform.position.z);
            load.transform.DOScale(1, 0.8f);
            backToMain.transform.DOScale(1, 0.8f);
        }
        else
            FadeTrs_Show(load.transform, true);
    }

    /// <summary>
    /// Fades a graphic from transparent back to its own alpha over 0.4 seconds. When the tween is
    /// killed, which DOTween also does on completion, it applies active and restores the color. It
    /// recurses into every child with true. Inactive objects and their children are skipped.
    /// Without a graphic, a Z-scale tween to 1 serves only to time the SetActive call.
    /// </summary>
    public static void FadeTrs_Show(Transform tr, bool active)
    {
        if (tr.gameObject.activeInHierarchy)
        {
            UnityEngine.UI.MaskableGraphic ima = tr.GetComponent<MaskableGraphic>();
            ima.DOKill();
            if (ima != null)
            {
                Color rawColor = ima.color;
                ima.color = new Color(rawColor.r, rawColor.g, rawColor.b, 0);
                ima.DOFade(rawColor.a, .4f).OnKill(delegate () { if (tr != null) { tr.gameObject.SetActive(active); ima.color = rawColor; } });
            }
            else
                tr.DOScaleZ(1, 0.4f).OnKill(delegate () { if (tr != null) { tr.gameObject.SetActive(active); } });
            if (tr.childCount > 0)
            {
                for (int i = 0; i < tr.childCount; i++)
                {
                    FadeTrs_Show(tr.GetChild(i), true);
                }
            }
        }
    }
}
