/*
 * A clickable object that needs a list of tools applied to it. Each click holding a tool that
 * matches an entry spends one use of that tool and applies that entry's open and close effects.
 * When every entry has been applied, the final effects run, step_Add is added, and the object
 * removes itself. index and remainTimes are kept in PlayerPrefs under the object's name, so
 * progress survives a reload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class UsingToolCombine : MonoBehaviour, IPointerClickHandler
{
    public float fadeTime = 0.6f;

    public List<string> usingToolNames;

    public string step_Add;
    public List<GameObject> openTars;
    public List<GameObject> closeTars;
    public List<GameObject> finalOpenTars;
    public List<GameObject> finalCloseTars;
    public string sceneName;

    public List<string> openTarsPaths;
    public List<string> closeTarsPaths;

    public List<string> finalOpenTarsPaths;
    public List<string> finalCloseTarsPaths;

    public bool SameTool = false;
    private int remainTimes;
    private int index = 0;


    public bool NotFade = false;
    void Start()
    {
        // A saved 0 reads the same as no save, so the full count from usingToolNames is used in
        // that case.
        remainTimes = usingToolNames.Count;
        index = PlayerPrefs.GetInt(name + "index");
        if (PlayerPrefs.GetInt(name + "remainTimes") != 0)
        {
            remainTimes = PlayerPrefs.GetInt(name + "remainTimes");
        }
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        // Without SameTool, every entry is scanned from the start. With SameTool, the scan begins
        // at index, so entries are matched in order, which allows the same tool name to repeat.
        if (!SameTool)
        {
            index = 0;
        }
        // With entries A and B, a click holding A applies entry 0 and leaves remainTimes at 1. A
        // later click holding B applies entry 1, brings remainTimes to 0 and runs the final
        // effects.
        for (int i = index; i < usingToolNames.Count; i++)
        {
            
            if (string.Equals(Tools.GetUsingName(), usingToolNames[i]))
            {
                // An entry whose open target is already active counts as done, so the click is
                // ignored.
                if (openTars.Count > i && openTars[i].activeInHierarchy)
                {
                    return;
                }
                index++;
                PlayerPrefs.SetInt(name + "index", index);
               

                Tools.usingTool.GetComponent<ClickOnTools>().DecreaseUseTims();
                if (openTars.Count > i)
                {
                    openTars[i].SetActive(true);
                    if (!NotFade)
                    {
                        openTars[i].GetComponent<UnityEngine.UI.Image>().DOFade(1, fadeTime);
                    }
                    GameSave.instance.SaveOpenPath(openTars[i].transform);
                }
                if (closeTars.Count > i)
                {
                    // Destroy takes effect at the end of the frame, so the transform can still be
                    // read for the save path.
                    Destroy(closeTars[i]);
                    GameSave.instance.SaveDeletePath(closeTars[i].transform);
                }

                if (!string.IsNullOrEmpty(sceneName))
                {
                    if (openTarsPaths.Count > i)
                    {
                        // Scene paths are resolved under PanelManager.mainRoot as sceneName/path
                        // and saved with a Mains/ prefix.
                        PanelManager.mainRoot.Find(sceneName + "/" + openTarsPaths[i]).gameObject.SetActive(true);
                        GameSave.instance.SaveOpenPath("Mains/" + sceneName + "/" + openTarsPaths[i]);
                    }
                    if (closeTarsPaths.Count > i)
                    {
                        Destroy(PanelManager.mainRoot.Find(sceneName + "/" + closeTarsPaths[i]).gameObject);
                        GameSave.instance.SaveDeletePath("Mains/" + sceneName + "/" + closeTarsPaths[i]);
                    }
                }
                remainTimes--;
                PlayerPrefs.SetInt(name + "remainTimes", remainTimes);
                // Only the click that brings remainTimes to 0 goes on to the final effects.
                if (remainTimes >= 1)
                {
                    break;
                }
                if (!string.IsNullOrEmpty(step_Add))
                {
                    Steps.AddStep(step_Add);
                }
                if (finalOpenTars.Count > 0)
                {
                    for (int j = 0; j < finalOpenTars.Count; j++)
                    {
                        finalOpenTars[j].SetActive(true);
                        GameSave.instance.SaveOpenPath(finalOpenTars[j].transform);
                    }
                }
                if (finalCloseTars.Count > 0)
                {
                    for (int j = 0; j < finalCloseTars.Count; j++)
                    {
                        Destroy(finalCloseTars[j]);
                        GameSave.instance.SaveDeletePath(finalCloseTars[j].transform);
                    }
                }

                if (!string.IsNullOrEmpty(sceneName))
                {
                    if (finalOpenTarsPaths.Count > 0)
                    {
                        for (int j = 0; j < finalOpenTarsPaths.Count; j++)
                        {
                            PanelManager.mainRoot.Find(sceneName + "/" + finalOpenTarsPaths[j]).gameObject.SetActive(true);
                            GameSave.instance.SaveOpenPath("Mains/" + sceneName + "/" + finalOpenTarsPaths[j]);
                        }
                    }
                    if (finalCloseTarsPaths.Count > 0)
                    {
                        for (int j = 0; j < finalCloseTarsPaths.Count; j++)
                        {
                            Destroy(PanelManager.mainRoot.Find(sceneName + "/" + finalCloseTarsPaths[j]).gameObject);
                            GameSave.instance.SaveDeletePath("Mains/" + sceneName + "/" + finalCloseTarsPaths[j]);
                        }
                    }
                }

                // The object destroys itself and records its own deletion.
                Destroy(gameObject);
                GameSave.instance.SaveDeletePath(transform);

                break;
            }
            // Logs each entry that the selected tool did not match.
            Debug.Log(Tools.GetUsingName() + ":" + usingToolNames[i]);
        }
    }
}
