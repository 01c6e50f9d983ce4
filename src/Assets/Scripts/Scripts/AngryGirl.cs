/*
 * Unless the "GirlSmoke" step is recorded, plays an eye-flash animation on entry, covers the
 * screen with a light mask, and replaces the "Top" view with the W1 night scene. The cleaned
 * variant is loaded when CleanW1N has saved "W1Clean" as 6.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AngryGirl : MonoBehaviour
{
    public Transform eyeLight1;
    public Transform eyeLight2;

    private void Start()
    {
        if (!Steps.CheckStep("GirlSmoke")) StartCoroutine(BackToW1());
    }

    private IEnumerator BackToW1()
    {
        // Resumes on the next frame before hiding the back button and starting the tweens.
        yield return null;
        PanelManager.GetInstance().BackToMain.SetActive(false);

        Image l1 = eyeLight1.GetComponent<Image>();
        Image l2 = eyeLight2.GetComponent<Image>();
        l1.color = new Color(l1.color.r, l1.color.g, l1.color.b, 0);
        l2.color = new Color(l2.color.r, l2.color.g, l2.color.b, 0);
        l1.gameObject.SetActive(true);
        l2.gameObject.SetActive(true);
        // Four yoyo loops of 0.4 s fade in, out, in, out, which is 1.6 s in total and ends
        // transparent. This matches the 1.6 s scale and the wait below.
        l1.DOFade(1, 0.4f).SetLoops(4, LoopType.Yoyo);
        l2.DOFade(1, 0.4f).SetLoops(4, LoopType.Yoyo);
        eyeLight1.localScale = Vector3.one;
        eyeLight2.localScale = Vector3.one;
        eyeLight1.DOScale(new Vector3(3f, 3f, 1f), 1.6f);
        eyeLight2.DOScale(new Vector3(3f, 3f, 1f), 1.6f);
        // Incremental loops add 180 degrees per 0.8 s, so two loops make one full turn in 1.6 s.
        eyeLight1.DORotate(new Vector3(0, 0, 180), 0.8f).SetLoops(2, LoopType.Incremental);
        eyeLight2.DORotate(new Vector3(0, 0, 180), 0.8f).SetLoops(2, LoopType.Incremental);

        yield return new WaitForSeconds(1.6f);
        GameObject go = Instantiate(Resources.Load<GameObject>("W4/AngryGirlLightMask"), PanelManager.mainRoot);
        go.GetComponent<Image>().DOFade(1, 0.6f).SetLoops(2, LoopType.Yoyo).OnKill(() =>
        {
            Destroy(go);
        });
        // Waits only for the mask's fade-in, so "Top" is swapped while the mask is opaque. The
        // fade-out then reveals the new scene.
        yield return new WaitForSeconds(0.6f);
        Destroy(PanelManager.mainRoot.Find("Top").gameObject);
        GameObject loadGo;
        if (PlayerPrefs.GetInt("W1Clean") != 6)
            loadGo = PanelManager.GetInstance().Load("W1", "W1N", PanelManager.mainRoot);
        else
            loadGo = PanelManager.GetInstance().Load("W1", "WW1N", PanelManager.mainRoot);
        // Moving it to the first sibling puts the loaded scene behind the still-fading mask in UI
        // draw order.
        loadGo.transform.SetAsFirstSibling();
    }
}
