/*
 * Coordinates a set of slots. Start attaches a ClickToChangeTool to each target and points it back
 * here, and each placement calls CheckToOpen. That method goes on only when every required step is
 * done and each slot's first child is named as correctNames requires. It then adds steps, records
 * scene paths through GameSave and passes the show and hide lists to ShowAndHide.ShowHide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PutInCorrectPosition : MonoBehaviour
{
    public List<string> steps_add;
    public List<string> steps_need;
    public List<GameObject> tars;
    public List<string> putNames;
    public List<string> correctNames;
    public List<string> showPath;
    public List<Sprite> pics;
    public List<GameObject> openTars;
    public List<GameObject> closeTars;
    public string sceneName;
    public List<string> openScenePath;
    public List<string> closeScenePath;
    public List<string> otherOpenScenePath;
    public List<string> otherCloseScenePath;
    public List<string> destoryToolNames;
    public bool doFade;
    public bool doScale;
    public bool finishClear;

    private void Start()
    {
        foreach (var item in tars)
        {
            item.AddComponent<ClickToChangeTool>().p = this;
        }
    }

    public void CheckToOpen()
    {
        //检查是否是正确的顺序
        if (steps_need.Count > 0)
        {
            foreach (var step in steps_need)
            {
                if (!Steps.CheckStep(step))
                {
                    return;
                }
            }
        }

        // correctNames is read at the same index as tars, so it needs an entry for each slot; with
        // correctNames [a, b], slot 0 holding a and slot 1 empty, the check stops at i = 1.
        for (int i = 0; i < tars.Count; i++)
        {
            if (tars[i].transform.childCount <= 0)
            {
                Debug.Log("n" + i);
                return;
            }
            else if (tars[i].transform.GetChild(0).name != correctNames[i])
            {
                Debug.Log(i);
                return;
            }
        }


        if (steps_add.Count > 0)
        {
            foreach (var item in steps_add)
            {
                Steps.AddStep(item);
            }
        }

        // otherCloseScenePath entries go to SaveSetFalse and otherOpenScenePath entries go to
        // SaveOpenPath.
        if (otherCloseScenePath.Count > 0)
        {
            foreach (var item in otherCloseScenePath)
            {
                GameSave.instance.SaveSetFalse(item);
            }
        }

        if (otherOpenScenePath.Count > 0)
        {
            foreach (var item in otherOpenScenePath)
            {
                GameSave.instance.SaveOpenPath(item);
            }
        }




        ShowAndHide.ShowHide(sceneName, closeScenePath, openScenePath,
            openTars, closeTars, doFade, doScale, destoryToolNames);

        // Deleting the keys that ClickToChangeTool writes under each slot name leaves its Start
        // with an empty string, so the placed copies are not rebuilt on the next load.
        if (finishClear)
        {
            foreach (var item in tars)
            {
                PlayerPrefs.DeleteKey(item.name);
            }
        }
    }
}
