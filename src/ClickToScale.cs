/*
 * On click, opens or closes target with a scale and/or a fade tween, once the required tool and
 * step checks pass. DoThese runs the checks, then the animations, then registers target and
 * openTar as PanelManager's secondary to close unless notSecondary is set. It then records
 * stepsAdd and toggles closeTar and openTar. closeOpen sets the direction of both animations.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickToScale : MonoBehaviour, IPointerClickHandler
{
    public enum CloseOrOpen { Close,Open }

    public Transform target;

    public Transform closeTar;
    public Transform openTar;

    public bool doScale;
    public bool doFade;
    public float time = 0.4f;
    public Ease easeType = Ease.OutBack;
    public CloseOrOpen closeOpen = CloseOrOpen.Open;
    public bool onlyOnce;
    public bool notSecondary;

    public string usingToolName;
    public string stepNeed;
    public System.Collections.Generic.List<string> stepsAdd;
    public void OnPointerClick(PointerEventData eventData)
    {
        DoThese();
    }

    void DoThese()
    {
        if (!string.IsNullOrEmpty(usingToolName) && Tools.GetUsingName()!= usingToolName)
            return;
        if (!string.IsNullOrEmpty(stepNeed)&&!Steps.CheckStep(stepNeed))
            return;

        if (doScale == true)
        {
            ScaleTr();
        }

        if (doFade == true)
        {
            FadeTr();
        }
        if (!notSecondary)
        {               
            PanelManager.GetInstance().closeSecondary = target;
            PanelManager.GetInstance().closeSecondaryBG = openTar;
        }      
        // onlyOnce needs an Image on this object; clearing raycastTarget blocks further clicks.
        if (onlyOnce)
            GetComponent<UnityEngine.UI.Image>().raycastTarget = false; //只可点击一次

        if (stepsAdd.Count > 0)
            foreach (string step in stepsAdd)
            {
                Steps.AddStep(step);
            }
        // These toggles happen right away, without waiting for the tweens.
        if (closeTar != null)
            closeTar.gameObject.SetActive(false);
        if (openTar != null)
            openTar.gameObject.SetActive(true); 
    }

    void ScaleTr()
    {
        // DOKill runs first, so an earlier tween's OnKill re-enables the EventSystem before
        // GameObject.Find, which finds only active objects, looks it up.
        target.DOKill();
        GameObject go = GameObject.Find("/EventSystem");
        if (closeOpen == CloseOrOpen.Open)
        {
            // Input stays blocked for the whole tween by disabling the root EventSystem. OnKill
            // turns it back on, since DOTween also calls OnKill when a tween completes.
            go.SetActive(false);
            // Opening starts from zero scale and grows to 1 with easeType; the default OutBack
            // overshoots slightly before settling.
            target.localScale = Vector3.zero;
            target.gameObject.SetActive(true);

            target.DOScale(1, time).SetEase(easeType).OnKill(() => go.SetActive(true));
        }//h smale->big
        else
        {
            go.SetActive(false);
            target.DOScale(0, time).SetEase(easeType).OnKill(() => { target.gameObject.SetActive(false); go.SetActive(true); });
        }//h big->smale
    }

    void FadeTr()
    {
        if (closeOpen == CloseOrOpen.Open)
        {
            target.gameObject.SetActive(true);
            UnityEngine.UI.Image ima = target.GetComponent<UnityEngine.UI.Image>();
            // Opening forces alpha to 0 and fades to 1 whatever the image's original alpha;
            // closing fades to 0 and then deactivates target.
            ima.color = new Color(ima.color.r, ima.color.g, ima.color.b, 0);
            ima.DOFade(1, time);
            //h UI show
        }
        else
        {
            target.GetComponent<UnityEngine.UI.Image>().DOFade(0, time).OnComplete(() => target.gameObject.SetActive(false));
            //h UI hide
        }
    }

}
