/*
 * Responds to clicks by matching the current tool name from Tools.GetUsingName against
 * usingToolNames. For the matched entry i it shows or removes the i-th object from several
 * parallel lists, both by reference and by path under PanelManager.mainRoot, and records each
 * change through GameSave. Progress (index and remainTimes) is kept in PlayerPrefs under keys
 * prefixed with this object's name, and Start restores it. When remainTimes reaches zero, the
 * final lists are applied, an optional step is added and this object destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Playables;
using UnityEngine.EventSystems;

public class PutPicsWithTools : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Accepted tool names; Start uses their count as the number of matched uses needed before the
    /// final stage runs.
    /// </summary>
    public List<string> usingToolNames;
    public string step_Add;

    /// <summary>
    /// Per-use lists are indexed in parallel with usingToolNames, and each entry is touched only
    /// when its list is long enough, so these lists may be shorter.
    /// </summary>
    public List<GameObject> openTars;
    public List<GameObject> closeTars;
    /// <summary>
    /// These are applied all at once when the last use is spent.
    /// </summary>
    public List<GameObject> finalOpenTars;
    public List<GameObject> finalCloseTars;

    public string sceneName;
    /// <summary>
    /// Paths here are relative to sceneName under PanelManager.mainRoot and are ignored when
    /// sceneName is empty.
    /// </summary>
    public List<string> openTarsPaths;
    public List<string> closeTarsPaths;
    public List<string> finalOpenTarsPaths;
    public List<string> finalCloseTarsPaths;
    public float fadeTime = .6f;
    /// <summary>
    /// When true, matching resumes from the saved index, so repeated uses of the same tool step
    /// through successive entries.
    /// </summary>
    public bool SameTool;
    private int remainTimes;
    private int index;
    public bool NotFade;

    // Use this for initialization
    void Start()
    {
        remainTimes = usingToolNames.Count;
        // PlayerPrefs gives 0 for a missing key, so a first run starts at index 0.
        index = PlayerPrefs.GetInt(name + "index");
        // A stored 0 cannot be told apart from a missing key, so in that case the full count is
        // kept.
        if (PlayerPrefs.GetInt(name + "remainTimes") != 0)
        {
            remainTimes = PlayerPrefs.GetInt(name + "remainTimes");
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // With names [saw, saw, saw] and SameTool, successive clicks hit entries 0, 1 and 2;
        // without SameTool every click matches entry 0, though remainTimes still counts down.
        if (!SameTool) index = 0;
        for (int i = index; i < usingToolNames.Count; i++)
        {
            if (string.Equals(Tools.GetUsingName(), usingToolNames[i]))
            {
                index++;
                // Saved at once so that a reload resumes from the same position.
                PlayerPrefs.SetInt(name + "index", index);

                Tools.usingTool.GetComponent<ClickOnTools>().DecreaseUseTims();



                if (openTars.Count > i)
                {
                    openTars[i].SetActive(true);
                    if (!NotFade)
                    {
                        openTars[i].GetComponent<Image>().DOFade(1, fadeTime);
                    }
                    GameSave.instance.SaveOpenPath(GameSave.GetEntirePath(openTars[i].transform));
                }
                if (closeTars.Count > i)
                {
                    // Destroy takes effect at the end of the frame, so the transform can still be
                    // read by the save call below.
                    Destroy(closeTars[i]);
                    GameSave.instance.SaveDeletePath(closeTars[i].transform);
                }

                if (!string.IsNullOrEmpty(sceneName))
                {
                    if (openTarsPaths.Count > i)
                    {
                        // The lookup uses sceneName/entry under mainRoot, while the saved path
                        // adds a "Mains/" prefix; for example, sceneName "Room" and entry "Door"
                        // find "Room/Door" and save "Mains/Room/Door".
                        PanelManager.mainRoot.Find(sceneName + "/" + openTarsPaths[i]).gameObject.SetActive(true);
                        GameSave.instance.SaveOpenPath("Mains/" + sceneName + "/" + openTarsPaths[i]);
                    }

                    if (closeTarsPaths.Count > i)
                    {
                        Destroy(PanelManager.mainRoot.Find(sceneName + "/" + closeTarsPaths[i]).gameObject);
                        GameSave.instance.SaveDeletePath("Mains/" + sceneName + "/" + closeTarsPaths[i]);
                    }
                }

                // Each matched use counts down by one, so with three names the final stage runs on
                // the third match.
                remainTimes--;
                PlayerPrefs.SetInt(name + "remainTimes", remainTimes);


                //Next Steps
                if (remainTimes < 1)
                {
                    //Add Step
                    if (!string.IsNullOrEmpty(step_Add))
                        Steps.AddStep(step_Add);

                    //Open Next Tars
                    if (finalOpenTars.Count > 0)
                    {
                        for (int j = 0; j < finalOpenTars.Count; j++)
                        {
                            finalOpenTars[j].gameObject.SetActive(true);
                            GameSave.instance.SaveOpenPath(GameSave.GetEntirePath(finalOpenTars[j].transform));
                        }
                    }

                    //Close Past Tars
                    if (finalCloseTars.Count > 0)
                    {
                        for (int j = 0; j < finalCloseTars.Count; j++)
                        {
                            Destroy(finalCloseTars[j]);
                            GameSave.instance.SaveDeletePath(GameSave.GetEntirePath(finalCloseTars[j].transform));
                        }
                    }

                    if (!string.IsNullOrEmpty(sceneName))
                    {
                        //Open Next Tars
                        if (finalOpenTarsPaths.Count > 0)
                        {
                            for (int j = 0; j < finalOpenTarsPaths.Count; j++)
                            {
                                PanelManager.mainRoot.Find(sceneName + "/" + finalOpenTarsPaths[j]).gameObject.SetActive(true);
                                GameSave.instance.SaveOpenPath("Mains/" + sceneName + "/" + finalOpenTarsPaths[j]);
                            }
                        }

                        //Close Past Tars
                        if (finalCloseTarsPaths.Count > 0)
                        {
                            for (int j = 0; j < finalCloseTarsPaths.Count; j++)
                            {
                                Destroy(PanelManager.mainRoot.Find(sceneName + "/" + finalCloseTarsPaths[j]).gameObject);
                                GameSave.instance.SaveDeletePath("Mains/" + sceneName + "/" + finalCloseTarsPaths[j]);
                            }
                        }
                    }

                    Destroy(gameObject);

                    // The save call comes after Destroy, which still works because the object
                    // stays until the frame ends.
                    GameSave.instance.SaveDeletePath(transform);
                }

                // Stops after the first match, so one click uses up at most one entry.
                break;
            }

        }


        // Runs on every click, whether or not a tool matched.
        GameSave.instance.SaveTools();
    }


}
