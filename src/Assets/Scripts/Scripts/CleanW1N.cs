/*
 * After a short delay, checks whether both "SeedGet" and "GemGet" are recorded. If so, it replaces
 * the W1 day or night scene with its cleaned WW1 version behind a closing and reopening curtain.
 * The save is updated first: doors now point to WW1 scenes, and "W1Clean" is set to 6, which
 * AngryGirl reads to pick the scene variant.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CleanW1N : MonoBehaviour
{
    public bool isDay;

    private IEnumerator CheckClean()
    {
        yield return new WaitForSeconds(0.1f);
        if (Steps.CheckStep("SeedGet") && Steps.CheckStep("GemGet"))
        {
            ChangeSave();
            PanelManager.GetInstance().BackToMain.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            // Hides the clock page by scaling it to zero instead of deactivating it.
            if (isDay)
                PanelManager.pageRoot.Find("W1Clock").localScale = Vector3.zero;
            else
                PanelManager.pageRoot.Find("W1ClockN").localScale = Vector3.zero;


            var curtainL = PanelManager.GetInstance().Load("W1", "Curtain1", PanelManager.mainRoot);
            var curtainR = PanelManager.GetInstance().Load("W1", "Curtain2", PanelManager.mainRoot);
            curtainL.SetActive(true);
            curtainR.SetActive(true);
            // Records the curtains' starting positions so they can slide back after the swap.
            var rawP1 = curtainL.transform.position;
            var rawP2 = curtainR.transform.position;
            var endP1 = PanelManager.panel.Find("Curtain1Pos");
            var endP2 = PanelManager.panel.Find("Curtain2Pos");
            curtainL.transform.DOMoveX(endP1.position.x, 0.8f);
            curtainR.transform.DOMoveX(endP2.position.x, 0.8f);
            // Waits slightly longer than the 0.8 s close so the scene swap happens behind fully
            // closed curtains.
            yield return new WaitForSeconds(1f);
            if (isDay)
            {
                var oldW1D = PanelManager.mainRoot.Find("W1D");
                if (oldW1D != null) Destroy(oldW1D.gameObject);

                var go = Instantiate(Resources.Load<GameObject>("W1/WW1D"), PanelManager.mainRoot);
                // Renamed to drop the "(Clone)" suffix, so path lookups such as "WW1N/..." in
                // EyeCheck find it.
                go.name = "WW1D";
                // Placed first so the curtains, added later, draw in front of it.
                go.transform.SetAsFirstSibling();
            }
            else
            {
                var old = PanelManager.mainRoot.Find("W1N");
                if (old != null) Destroy(old.gameObject);

                var go = Instantiate(Resources.Load<GameObject>("W1/WW1N"), PanelManager.mainRoot);
                go.name = "WW1N";
                go.transform.SetAsFirstSibling();
            }

            // Each curtain is destroyed once it has slid back to its starting x.
            curtainL.transform.DOMoveX(rawP1.x, 0.8f)
                .OnKill(() => Destroy(curtainL.gameObject));
            curtainR.transform.DOMoveX(rawP2.x, 0.8f)
                .OnKill(() => Destroy(curtainR.gameObject));

            yield return new WaitForSeconds(0.6f);
            GameSave.instance.DeletOjs();
            PanelManager.UnLoadScenes(true);
        }
    }

    /// <summary>
    /// Swaps the ToW1D/ToW1N exits in the W2 and W4 scenes for ToWW1D/ToWW1N ones in the save.
    /// </summary>
    private void ChangeSave()
    {
        GameSave.instance.SaveDeletePath("Mains/W2D/ToW1D");
        GameSave.instance.SaveDeletePath("Mains/W4D/ToW1D");
        GameSave.instance.SaveDeletePath("Mains/W2N/ToW1N");
        GameSave.instance.SaveDeletePath("Mains/W4N/ToW1N");
        GameSave.instance.SaveOpenPath("Mains/W2D/ToWW1D");
        GameSave.instance.SaveOpenPath("Mains/W4D/ToWW1D");
        GameSave.instance.SaveOpenPath("Mains/W2N/ToWW1N");
        GameSave.instance.SaveOpenPath("Mains/W4N/ToWW1N");
        PlayerPrefs.SetInt("W1Clean", 6);
    }

    private void Start()
    {
        StartCoroutine(CheckClean());
    }
}
