/*
 * Switches the world between day and night when clicked with the tool named in `un`. It plays a
 * drawing animation, then toggles the "Top" travel buttons and Day/Night objects. Each change is
 * recorded in GameSave, and the choice is stored in PlayerPrefs under "DayNight". `drawing` blocks
 * re-entry until the final fade finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeDayNight : MonoBehaviour, IPointerClickHandler
{
    public string un;
    public bool drawDay;
    public Transform paintingTool;
    public Transform drawOutThings;
    public Transform tar;
    private bool drawing;



    public void OnPointerClick(PointerEventData eventData)
    {
        var usingName = Tools.GetUsingName();
        if (usingName == un)
        {
            if (drawing)
            {
                Debug.Log("name");
                return;
            }

            drawing = true;
            // DoAnimate is passed as the callback for the tool use.
            Tools.UseTool(transform, 0.02f, DoAnimate);
        }
        else
        {
            Debug.Log(usingName);
        }
    }

    private void DoAnimate()
    {
        paintingTool.gameObject.SetActive(true);
        drawOutThings.gameObject.SetActive(true);

        var outThings = drawOutThings.GetComponent<Image>();
        outThings.color = new Color(outThings.color.r, outThings.color.g, outThings.color.b, 0);
        // Chained fades: the drawn overlay fades in over 0.8 s and is hidden. Then the target
        // image fades in over 0.2 s, which clears `drawing`. The parent image fades out and is
        // deactivated.
        outThings.DOFade(1, 0.8f)
            .OnKill(() =>
            {
                outThings.gameObject.SetActive(false);
                var ima = tar.GetComponent<Image>();
                ima.color = new Color(ima.color.r, ima.color.g, ima.color.b, 0);
                tar.gameObject.SetActive(true);
                ima.DOFade(1, 0.2f).OnKill(() => { drawing = false; });
                var mIma = transform.parent.GetComponent<Image>();
                mIma.DOFade(0, 0.2f).OnKill(() => { mIma.gameObject.SetActive(false); });
            });


        if (drawDay)
            ChangeToDay();
        else
            ChangeToNight();
        // Saves tool state after the switch.
        GameSave.instance.SaveTools();
    }

    private void ChangeToDay()
    {
        // Four 0.2 s yoyo loops bob the tool up 1 unit and back twice (0.8 s). It ends at its
        // start height, then hides.
        paintingTool.DOMoveY(paintingTool.position.y + 1f, 0.2f).SetLoops(4, LoopType.Yoyo)
            .OnKill(() => { paintingTool.gameObject.SetActive(false); });
        SetActive("ToW1D", true);
        SetActive("ToW3D", true);
        SetActive("ToW1N", false);
        SetActive("ToW3N", false);
        GameSave.instance.SaveOpenPath("Mains/Top/Day");
        GameSave.instance.SaveSetFalse("Mains/Top/Night");
        PlayerPrefs.SetString("DayNight", "Day");
    }

    private void ChangeToNight()
    {
        // Swings the tool to -30 degrees and back twice in 1.2 s, then hides it.
        paintingTool.DORotate(new Vector3(0, 0, -30), 0.3f).SetEase(Ease.Linear).SetLoops(4, LoopType.Yoyo)
            .OnKill(() => { paintingTool.gameObject.SetActive(false); });
        SetActive("ToW1D", false);
        SetActive("ToW3D", false);
        SetActive("ToW1N", true);
        SetActive("ToW3N", true);
        GameSave.instance.SaveSetFalse("Mains/Top/Day");
        GameSave.instance.SaveOpenPath("Mains/Top/Night");
        PlayerPrefs.SetString("DayNight", "Night");
    }

    /// <summary>
    /// Finds the child under "Mains/Top/" by name and toggles it. It records the same path as
    /// opened or set inactive, so a reload reproduces it.
    /// </summary>
    private void SetActive(string n, bool b)
    {
        var path = "Mains/Top/" + n;
        PanelManager.panel.Find(path).gameObject.SetActive(b);
        if (b)
            GameSave.instance.SaveOpenPath(path);
        else
            GameSave.instance.SaveSetFalse(path);
    }
}
