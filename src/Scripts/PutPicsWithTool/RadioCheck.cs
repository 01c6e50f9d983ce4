/*
 * Start attaches a Radio to each object in fathers, and CheckIfCorrect compares each Radio's
 * activeCount with correctKey at the same index. Only when all counts match and the required steps
 * pass does it add step_add, run ShowAndHide.ShowHide and set finish.
 */
using System.Collections.Generic;
using UnityEngine;

public class RadioCheck : MonoBehaviour
{
    public int[] correctKey;
    public bool finish;
    public List<GameObject> fathers;
    public List<string> step_need;
    public string step_add;

    public string sceneName;
    public List<string> closePath;
    public List<string> openPath;
    public List<GameObject> openTars;
    public List<GameObject> closeTars;
    public bool doFade;
    public bool doScale;
    public List<string> destoryToolNames;

    void Start()
    {
        for (int i = 0; i < fathers.Count; i++)
        {
            fathers[i].AddComponent<Radio>().check = this;
        }
    }

    public void CheckIfCorrect()
    {
        // correctKey needs at least as many entries as fathers; [1, 2] requires activeCount 1 on
        // the first father and 2 on the second.
        for (int i = 0; i < fathers.Count; i++)
        {
            if (fathers[i].GetComponent<Radio>().activeCount != correctKey[i])
                return;
        }

        // The step check runs only after every count matches, and an empty step_need skips it.
        if (step_need.Count > 0 && !Steps.CheckStep(step_need))
        {
            return;
        }
        if (!string.IsNullOrEmpty(step_add))
        {
            Steps.AddStep(step_add);
        }

        ShowAndHide.ShowHide(sceneName, closePath, openPath, 
            openTars, closeTars, doFade, doScale, destoryToolNames);

        // finish is set only on success.
        finish = true;
    }
}
