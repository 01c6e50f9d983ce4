/*
 * Handles a click by checking step prerequisites and the held tool name, then recording the
 * outcome through `Steps` and `GameSave`. After that it plays a two-stage fade. `FirstFade` fades
 * `showTars` in and `hideTars` out. Its tween callbacks then call `FinalFade`, which the `hasWork`
 * flag limits to a single run. `FinalFade` fades `finalShowTars` in and `finalHideTars` out, and
 * then removes or hides `hideTars`. All saving happens at click time, before any fade has
 * finished.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Playables;
using UnityEngine.EventSystems;
using System;

public class Put : MonoBehaviour, IPointerClickHandler
{
    public List<string> step_Need;
    public List<string> step_notDo;
    public string usingName;
    public List<string> usingNames;
    public string step_Add;
    public List<GameObject> showTars;
    public List<GameObject> hideTars;
    public List<GameObject> finalShowTars;
    public List<GameObject> finalHideTars;

    [Header("Use string for bool Path!!!")]
    public List<string> showPaths;
    public List<string> hidePaths;
    public List<string> showOtherPath;
    public List<string> hideOtherPath;
    public float showTime = 1;
    public string sceneName = string.Empty;
    public string DestoryToolName = string.Empty;
    public bool willDisappear;
    private bool hasWork;
    public bool onlyOnce = true;
    public bool save = true;
    public bool destory;

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundsManager.PlaySound_PutOrDoor();
        // The click stops here when `Steps` does not report the required steps as done.
        if (step_Need.Count > 0 && !Steps.CheckStep(step_Need))
        {
            Debug.Log("Step not finish");
            return;
        }

        // `i` counts names that differ from the held tool, and reaching `Count` means none
        // matched. Example: with `usingNames` {"a","b"} and tool "c", `i` goes 1, then 2, which is
        // at least 2, so the method returns.
        if (usingNames.Count > 0)
        {
            string usingName = Tools.GetUsingName();
            int i = 0;
            foreach (var name in usingNames)
            {
                if (usingName == name) break;

                i++;
                if (i >= usingNames.Count) return;
            }
        }
        else if (!string.IsNullOrEmpty(usingName) && Tools.GetUsingName() != usingName)
        {
            Debug.Log("NameWrong");
            return;
        }

        // Any step in `step_notDo` that is already done blocks the click.
        if (step_notDo.Count > 0)
        {
            foreach (var step in step_notDo)
            {
                if (Steps.CheckStep(step)) return;
            }
        }

        // Turning off raycasts on this object's `Image` stops later clicks from reaching it. This
        // requires an `Image` component.
        if (onlyOnce)
            GetComponent<Image>().raycastTarget = false;


        #region Save
        if (!string.IsNullOrEmpty(step_Add))
            Steps.AddStep(step_Add);

        //控制其他画面的物体
        if (showOtherPath.Count > 0)
        {
            foreach (var path in showOtherPath)
                GameSave.instance.SaveOpenPath(path);
        }
        if (hideOtherPath.Count > 0)
        {
            foreach (var path in hideOtherPath)
                GameSave.instance.SaveSetFalse(path);
        }

        //if in other scene
        if (!string.IsNullOrEmpty(sceneName))
        {
            if (showPaths.Count > 0)
            {
                foreach (var p in showPaths)
                {
                    PanelManager.mainRoot.Find(sceneName + "/" + p).gameObject.SetActive(true);
                    if (save)
                        GameSave.instance.SaveOpenPath("Mains/" + sceneName + "/" + p);
                }
            }

            if (hidePaths.Count > 0)
            {
                foreach (var p in hidePaths)
                {
                    // `destory` selects between destroy and deactivate, and the saved record uses
                    // the matching kind.
                    if (destory)
                    {
                        Destroy(PanelManager.mainRoot.Find(sceneName + "/" + p).gameObject);
                        if (save)
                            GameSave.instance.SaveDeletePath("Mains/" + sceneName + "/" + p);
                    }
                    else
                    {
                        PanelManager.mainRoot.Find(sceneName + "/" + p).gameObject.SetActive(false);
                        if (save)
                            GameSave.instance.SaveSetFalse("Mains/" + sceneName + "/" + p);
                    }
                }
            }
        }

        //if in the same scene
        if (save)
        {
            // When `willDisappear` is set, `showTars` are destroyed after their fade, so they are
            // not saved as open.
            if (!willDisappear)
            {
                foreach (var tar in showTars)
                {
                    if (tar != null)
                    {
                        GameSave.instance.SaveOpenPath(GameSave.GetEntirePath(tar.transform));
                    }
                }

            }
            // `hideTars` are recorded as deleted or hidden now, although the fades that remove
            // them run later.
            foreach (var tar in hideTars)
            {
                if (tar != null)
                {
                    if (destory)
                        GameSave.instance.SaveDeletePath(GameSave.GetEntirePath(tar.transform));
                    else
                        GameSave.instance.SaveSetFalse(GameSave.GetEntirePath(tar.transform));
                }
            }

            foreach (var tar in finalShowTars)
            {
                if (tar != null)
                {
                    GameSave.instance.SaveOpenPath(GameSave.GetEntirePath(tar.transform));
                }
            }

            foreach (var tar in finalHideTars)
            {
                if (tar != null)
                {
                    if (destory)
                        GameSave.instance.SaveDeletePath(GameSave.GetEntirePath(tar.transform));
                    else
                        GameSave.instance.SaveSetFalse(GameSave.GetEntirePath(tar.transform));
                }
            }
        }
        #endregion


        // When a tool is required, `FirstFade` is passed to `Tools.UseTool` as a callback and runs
        // when that call invokes it. Otherwise it runs at once.
        if (!string.IsNullOrEmpty(usingName) || usingNames.Count > 0)
        {
            Tools.UseTool(transform, 0.01f, FirstFade);
        }
        else
        {
            FirstFade();
        }

        // This removes the named child of `Tools.ToolRoot`.
        if (!string.IsNullOrEmpty(DestoryToolName))
            Destroy(Tools.ToolRoot.Find(DestoryToolName).gameObject);
    }


    /// <summary>
    /// Shows each non-null `showTar` and fades its `Image` to full alpha. Each end-of-fade callback
    /// calls `FinalFade`, though only the first call does any work. `hideTars` fade out at the same
    /// time. `OnKill` fires when a tween ends, since DOTween kills completed tweens by default, or
    /// when it is killed early.
    /// </summary>
    private void FirstFade()
    {
        if (showTars.Count > 0)
        {
            foreach (GameObject showTar in showTars)
            {
                if (showTar != null)
                {
                    showTar.gameObject.SetActive(true);

                    Image imaShow = showTar.GetComponent<Image>();
                    if (imaShow != null)
                    {
                        // Raycasts are turned off for the fade and restored when it ends, so the
                        // target can't be clicked mid-fade. The other branch differs only in this
                        // raycast handling and in calling `FinalFade` after starting the disappear
                        // tween.
                        if (imaShow.raycastTarget)
                        {
                            imaShow.raycastTarget = false;

                            imaShow.DOFade(1, showTime).OnKill(() =>
                            {
                                imaShow.raycastTarget = true;

                                FinalFade();

                                // With `willDisappear`, the shown image fades back out over
                                // another `showTime` and is destroyed.
                                if (willDisappear)
                                {
                                    imaShow.DOFade(0, showTime).OnKill(() =>
                                    {
                                        Destroy(imaShow.gameObject);
                                    });
                                }

                                // `SaveTools` runs once per faded `showTar`, not once per click.
                                GameSave.instance.SaveTools();
                            });
                        }
                        else
                        {
                            imaShow.DOFade(1, showTime).OnKill(() =>
                            {
                                if (willDisappear)
                                {
                                    imaShow.DOFade(0, showTime).OnKill(() =>
                                    {
                                        Destroy(imaShow.gameObject);
                                    });
                                }

                                FinalFade();
                                GameSave.instance.SaveTools();
                            });
                        }
                    }
                }
            }
        }

        if (hideTars.Count > 0)
        {
            foreach (GameObject hideTar in hideTars)
            {
                if (hideTar != null)
                {
                    Image imaHide = hideTar.GetComponent<Image>();
                    if (imaHide != null)
                    {
                        imaHide.DOFade(0, showTime).OnKill(() =>
                        {
                            // With no final targets this fade is the last stage, so the `hideTar`
                            // is removed here. Otherwise `FinalFade`'s callbacks handle it.
                            if (finalShowTars.Count <= 0 && finalHideTars.Count <= 0)
                            {
                                if (destory)
                                    Destroy(hideTar);
                                else
                                    hideTar.SetActive(false);

                                if (save)
                                    GameSave.instance.SaveTools();
                            }

                            // Without `showTars`, no show fade exists to start the final stage, so
                            // the `hideTar` fade starts it.
                            if (showTars.Count <= 0)
                            {
                                FinalFade();
                                GameSave.instance.SaveTools();
                            }
                        });
                    }
                    else
                    {
                        // A `hideTar` with no `Image` can't fade, so it is removed instantly under
                        // the same no-final-targets rule.
                        if (finalShowTars.Count <= 0 && finalHideTars.Count <= 0)
                        {
                            if (destory)
                                Destroy(hideTar);
                            else
                                hideTar.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// `hasWork` makes everything in here run once, because one call arrives per finished show or
    /// hide fade.
    /// </summary>
    private void FinalFade()
    {
        if (!hasWork)
        {
            hasWork = true;
            //最终显示
            if (finalShowTars.Count > 0)
            {
                foreach (GameObject finalShowTar in finalShowTars)
                {
                    if (finalShowTar != null)
                    {
                        finalShowTar.gameObject.SetActive(true);

                        Image imaShow = finalShowTar.GetComponent<Image>();
                        if (imaShow != null)
                        {
                            // Only raycast-enabled final targets clear `hideTars` when their fade
                            // ends. With several such targets the clearing repeats, and `Destroy`
                            // or `SetActive(false)` on an already handled item has no further
                            // visible effect.
                            if (imaShow.raycastTarget)
                            {
                                imaShow.raycastTarget = false;
                                imaShow.DOFade(1, showTime).OnKill(() =>
                                {
                                    imaShow.raycastTarget = true;
                                    if (hideTars.Count > 0)
                                    {
                                        foreach (var item in hideTars)
                                        {
                                            if (destory)
                                                Destroy(item);
                                            else
                                                item.SetActive(false);
                                        }
                                    }
                                });
                            }
                            else
                            {
                                // Targets that are not raycast targets just fade in and take no
                                // part in cleanup.
                                imaShow.DOFade(1, showTime);
                            }
                        }
                    }
                }
            }

            //最终消失
            if (finalHideTars.Count > 0)
            {
                foreach (GameObject finalHideTar in finalHideTars)
                {
                    if (finalHideTar != null)
                    {
                        Image imaHide = finalHideTar.GetComponent<Image>();
                        if (imaHide != null)
                        {
                            imaHide.DOFade(0, showTime).OnKill(() =>
                            {
                                // `hideTars` are cleared here only when there are no
                                // `finalShowTars`, because otherwise that branch's callbacks clear
                                // them.
                                if (hideTars.Count > 0 && finalShowTars.Count <= 0)
                                {
                                    foreach (var item in hideTars)
                                    {
                                        if (destory)
                                            Destroy(item);
                                        else
                                            item.SetActive(false);
                                    }
                                }
                                if (destory)
                                    Destroy(imaHide.gameObject);
                                else
                                    imaHide.gameObject.SetActive(false);
                            });
                        }
                        else
                        {
                            // A final target without an `Image` is removed at once.
                            if (destory)
                                Destroy(finalHideTar.gameObject);
                            else
                                finalHideTar.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }
}
