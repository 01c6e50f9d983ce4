/*
 * Applies one reveal-and-remove step and records each change in GameSave. Paths relative to a
 * scene are looked up under PanelManager.mainRoot and saved with a Mains/ prefix, and named tools
 * are removed from the tool bar. Open targets are shown with a fade-in, and close targets are
 * destroyed, optionally after a fade or a shrink.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShowAndHide : MonoBehaviour
{
    public static void ShowHide(string sceneName, List<string> paths_Close, List<string> paths_Open, List<GameObject> openTargets, List<GameObject> closeTargets,bool doFade , bool doScale , List<string> destoryToolNames)
    {

        // Path lists apply only with a scene name. For scene X and path a/b, the object is X/a/b
        // under mainRoot and the saved path is Mains/X/a/b.
        if (!string.IsNullOrEmpty(sceneName))
        {
            if (paths_Close.Count > 0)
            {
                foreach (var item in paths_Close)
                {
                    Transform t = PanelManager.mainRoot.Find(sceneName + "/" + item);
                    if (t != null)
                    {
                        Destroy(t.gameObject);
                    }

                    // The deletion is saved even when no object was found.
                    GameSave.instance.SaveDeletePath("Mains/" + sceneName + "/" + item);
                }
            }
            if (paths_Open.Count > 0)
            {
                foreach (var item in paths_Open)
                {
                    Transform t = PanelManager.mainRoot.Find(sceneName + "/" + item);
                    Debug.Log(item);
                    if (t != null)
                    {
                        t.gameObject.SetActive(true);
                    }
                    GameSave.instance.SaveOpenPath("Mains/" + sceneName + "/" + item);
                }
            }
        }

        // Each named tool is removed through its ClickOnTools, and the tool bar is saved once
        // after the loop.
        if (destoryToolNames.Count > 0)
        {
            foreach (var item in destoryToolNames)
            {
                Transform t = Tools.ToolRoot.Find(item);
                if (t != null)
                {
                    t.GetComponent<ClickOnTools>().DestoryTool();
                }
            }
            GameSave.instance.SaveTools();
        }
        if (openTargets.Count > 0)
        {
            foreach (var item in openTargets)
            {
                if (item == null)
                {
                    continue;
                }
                item.SetActive(true);

                GameSave.instance.SaveOpenPath(GameSave.GetEntirePath(item.transform));
                //执行后续的动画
                MaskableGraphic graphic = item.GetComponent<MaskableGraphic>();
                if (graphic != null)
                {
                    Color c = graphic.color;
                    graphic.color = new Color(c.r, c.g, c.b, 0);
                    graphic.DOFade(1, 0.2f);
                }
            }
        }


        if (closeTargets.Count > 0)
        {
            foreach (var go in closeTargets)
            {
                if (go != null)
                {
                    // The removal is saved before any animation starts.
                    GameSave.instance.SaveDeletePath(GameSave.GetEntirePath(go.transform));
                    // doFade takes precedence over doScale when both are set.
                    if (doFade)
                    {
                        MaskableGraphic mg = go.GetComponent<MaskableGraphic>();
                        if (mg != null)
                        {
                            mg.raycastTarget = false;
                            // Destroy runs from OnKill, which DOTween calls when the tween ends or
                            // is killed, so the object lives until its fade is over; clearing
                            // raycastTarget stops it taking clicks meanwhile.
                            mg.DOFade(0, 0.2f).OnKill(() =>
                            {
                                Destroy(go);
                            });
                        }
                        if (go.transform.childCount>0)
                        {
                            // GetComponentsInChildren also returns the object's own graphic, so
                            // every graphic fades and the end of each tween calls Destroy on the
                            // root.
                            MaskableGraphic[] mgs = go.GetComponentsInChildren<MaskableGraphic>();
                            foreach (var item in mgs)
                            {
                                item.raycastTarget = false;
                                item.DOFade(0, 0.2f).OnKill(() =>
                                {
                                    Destroy(go);
                                });
                            }
                        }
                    }
                    else if (doScale)
                    {
                        // After the shrink, the open targets are activated again before the object
                        // is destroyed.
                        go.transform.DOScale(0, 0.2f).OnKill(() =>
                        {
                            if (openTargets.Count > 0)
                            {
                                foreach (var item in openTargets)
                                {
                                    if (item != null)
                                        item.SetActive(true);
                                }
                            }
                            Destroy(go);
                        });
                    }
                    else
                    {
                        Destroy(go);
                    }
                }
            }
        }
    }

}
