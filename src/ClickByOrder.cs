/*
 * Requires the targets to be clicked in the sequence given by clickOrder, with progress saved in
 * PlayerPrefs under the object's name. Each target gets a ClickByOrder_Click that reports its
 * index to Click. Click checks the tool for the current step and, after the tool animation,
 * DoSteps compares the index with the expected one. A mismatch shows failed; a match toggles that
 * step's objects and saves, and the last step runs ShowAndHide.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClickByOrder : MonoBehaviour
{
    public List<GameObject> tars;
    public int[] clickOrder;
    private int finishCount;

    public List<string> useToolName;

    public List<GameObject> showCorrect;
    public List<GameObject> hideCorrect;

    public List<GameObject> opens;
    public List<GameObject> hides;
    public string sceneName;
    public List<string> openPath;
    public List<string> closePath;

    public List<string> destroyToolName;

    public bool doScale;
    public bool dofade;

    public GameObject failed;
    void Start()
    {
        // Restores saved progress so a reloaded scene resumes at the same step; with no saved key
        // PlayerPrefs gives 0.
        finishCount = PlayerPrefs.GetInt(name);
        for (int i = 0; i < tars.Count; i++)
        {
            tars[i].AddComponent<ClickByOrder_Click>().Set(this, i);
        }
    }

    public void Click(int i, Transform tr)
    {
        // Steps past the end of useToolName need no tool, and an empty entry also means no tool
        // for that step.
        if (useToolName.Count > finishCount)
        {

            if (useToolName[finishCount] != string.Empty && Tools.GetUsingName() != useToolName[finishCount])
                return;
            Tools.UseTool(tr, 0.1f, () => { DoSteps(i); GameSave.instance.SaveTools(); });            
        }
        else
            DoSteps(i);
    }

    private void DoSteps(int i)
    {
        // A wrong click leaves finishCount unchanged, so the player stays on the same step.
        if (i != clickOrder[finishCount])
        {
            failed.SetActive(true);
            return;
        }
        // showCorrect and hideCorrect are indexed by step and need an entry for every step, where
        // null means nothing to toggle.
        if (showCorrect[finishCount] != null)
        {
            showCorrect[finishCount].SetActive(true);
            GameSave.instance.SaveOpenPath(showCorrect[finishCount].transform);
        }
        if (hideCorrect[finishCount] != null)
        {
            hideCorrect[finishCount].SetActive(false);
            GameSave.instance.SaveSetFalse(GameSave.GetEntirePath(hideCorrect[finishCount].transform));
        }

        finishCount++;
        PlayerPrefs.SetInt(name, finishCount);
        if (finishCount >= clickOrder.Length)
        {
            ShowAndHide.ShowHide(sceneName, closePath, openPath, opens, hides, dofade, doScale, destroyToolName);
        }
    }   
}
