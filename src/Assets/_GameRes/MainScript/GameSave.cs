/*
 * Stores each level's progress as JSON in PlayerPrefs and replays it into the scene. Awake loads
 * the saved DataForSave for the current GameStart.level into the shared df. Start then feeds the
 * finished steps back into Steps and re-creates saved tools under Tools.ToolRoot. Most Save and
 * Remove methods copy one array into a List, add or remove a string, write the array back and
 * rewrite the whole JSON at once. OpenOjs, DeletOjs and FalseOjs apply the stored open, deleted
 * and hidden path lists to objects under PanelManager.panel, using paths built by GetEntirePath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameSave : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. The methods below read and write df through this static rather than through
    /// this, so only the most recently awakened instance's data is used.
    /// </summary>
    public static GameSave instance;
    public DataForSave df = new DataForSave();

    void Awake()
    {
        instance = this;
        // The key is "Y" followed by the level number, so level 3 reads "Y3", the same key
        // SaveDataToJson writes. If there is no save, or DeletData has cleared it, the string is
        // empty and the default df is kept.
        string dataInString = PlayerPrefs.GetString("Y" + GameStart.level.ToString());
        if (dataInString == string.Empty)
            return;
        else
            instance.df = JsonUtility.FromJson<DataForSave>(dataInString);
    }

    void Start()
    {
        PanelManager.GetInstance();
        // Start runs after Awake, so df is already loaded when steps and tools are replayed.
        AddSteps();
        InitTools();
    }

    /// <summary>
    /// Adds the name to falseNames once and removes it from openPath, so OpenOjs no longer re-shows
    /// it and FalseOjs hides it. An empty name does nothing.
    /// </summary>
    public void SaveSetFalse(string name)
    {
        if (name == string.Empty)
            return;
        List<string> falses = new List<string>();
        
        if (instance.df.falseNames != null && instance.df.falseNames.Length != 0)
            falses.AddRange(instance.df.falseNames);
        if (!falses.Contains(name))
            falses.Add(name);
        instance.df.falseNames = falses.ToArray();

        ReMoveOpenPath(name);

        SaveDataToJson();
    }

    /// <summary>
    /// Undoes SaveSetFalse. List.Remove drops only the first match, which is enough because
    /// SaveSetFalse never stores duplicates. The data is saved even if the name was absent.
    /// </summary>
    public void RemoveFalseNames(string name)
    {
        List<string> falses = new List<string>();

        if (instance.df.falseNames == null || name == string.Empty)
            return;
        falses.AddRange(instance.df.falseNames);

        falses.Remove(name);

        instance.df.falseNames = falses.ToArray();
        SaveDataToJson();
    }

    void AddSteps()
    {
        if (instance.df.finishSteps != null && instance.df.finishSteps.Length != 0)
        {
            foreach (string step in instance.df.finishSteps)
            {
                Steps.AddStep(step);
            }
        }
    }

    /// <summary>
    /// The tool arrays are parallel: toolsHaving[i] pairs with toolsType[i], toolsTimes[i],
    /// toolsCombineName[i] and toolsReadName[i], because DelaySaveTools writes them together, so
    /// they must stay the same length. Entries named "Tool" are skipped, as are tools already under
    /// ToolRoot. The saved name is passed as both of InitTool's first two arguments.
    /// </summary>
    void InitTools()
    {
        if (instance.df.toolsHaving != null && instance.df.toolsHaving.Length != 0)
        {
            for (int i = 0; i < instance.df.toolsHaving.Length; i++)
            {
                if (instance.df.toolsHaving[i] != "Tool")
                    if (Tools.ToolRoot.Find(instance.df.toolsHaving[i]) == null)
                        Tools.InitTool(
                            instance.df.toolsHaving[i],
                            instance.df.toolsHaving[i],
                            (ToolType)instance.df.toolsType[i],
                            instance.df.toolsTimes[i],
                            instance.df.toolsCombineName[i],
                            instance.df.toolsReadName[i]);
            }
        }
    }

    /// <summary>
    /// Each non-empty path in openPath that is not also listed in deletePath is looked up under
    /// PanelManager.panel and activated. Its Image alpha is forced to 1 with RGB kept, so a faded
    /// (1,1,1,0.2) becomes (1,1,1,1). Paths that no longer resolve are ignored.
    /// </summary>
    public void OpenOjs()
    {
        if (instance.df.openPath != null && instance.df.openPath.Length != 0)
        {
            List<string> temDPath = new List<string>();

            if (instance.df.deletePath != null)
            {
                temDPath.AddRange(instance.df.deletePath);
            }
            foreach (string o in instance.df.openPath)
            {
                if (o == string.Empty)
                    continue;
                if (temDPath.Contains(o))
                    continue;
                Transform p = PanelManager.panel.Find(o);
                if (p != null)
                {
                    p.gameObject.SetActive(true);
                    Image i = p.GetComponent<Image>();
                    if (i != null)
                    {
                        i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys each object under PanelManager.panel whose saved delete path still resolves.
    /// </summary>
    public void DeletOjs()
    {
        if (instance.df.deletePath != null && instance.df.deletePath.Length != 0)
        {
            foreach (string d in instance.df.deletePath)
            {
                if (d == string.Empty)
                {
                    Debug.Log("empty");
                }
                Transform p = PanelManager.panel.Find(d);
                if (p != null)
                {
                    Destroy(p.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Only deactivates objects and does not destroy them, so SaveOpenPath can later take a name
    /// out of this list again.
    /// </summary>
    public void FalseOjs()
    {
        if (instance.df.falseNames != null && instance.df.falseNames.Length != 0)
        {
            foreach (string d in instance.df.falseNames)
            {
                if (d == string.Empty)
                {
                    Debug.Log("empty");
                    continue;
                }
                Transform p = PanelManager.panel.Find(d);
                if (p != null)
                {
                    p.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Appends the step once, keeping insertion order, then saves.
    /// </summary>
    public void SaveStep(string strs)
    {
        List<string> temStep = new List<string>();
        if (instance.df.finishSteps != null && instance.df.finishSteps.Length != 0)
        {
            foreach (string temp in instance.df.finishSteps)
            {
                temStep.Add(temp);
            }
        }
        if (!temStep.Contains(strs))
            temStep.Add(strs);
        instance.df.finishSteps = temStep.ToArray();
        SaveDataToJson();
    }

    /// <summary>
    /// Saves only when the step was actually present.
    /// </summary>
    public void RemoveStep(string str)
    {
        List<string> temList = new List<string>();
        if (instance.df.finishSteps != null && instance.df.finishSteps.Length != 0)
            temList.AddRange(instance.df.finishSteps);
        if (temList.Remove(str))
        {
            instance.df.finishSteps = temList.ToArray();
            SaveDataToJson();
        }
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so the 0.1 s wait means a tool
    /// destroyed just before this call is no longer a child of ToolRoot when the snapshot is taken.
    /// </summary>
    public void SaveTools()
    {
        StartCoroutine(DelaySaveTools());
    }

    IEnumerator DelaySaveTools()
    {
        yield return new WaitForSeconds(0.1f);

        // Rebuilds every parallel tool array from ToolRoot's current children, in child order.
        // toolsGot only grows: names are added but never removed, so it keeps every tool ever
        // held, while toolsHaving is replaced by the current set. Each child is expected to carry
        // a ClickOnTools component.
        List<string> temHaving = new List<string>();
        List<string> temGot = new List<string>();
        List<int> temType = new List<int>();
        List<int> temTimes = new List<int>();
        List<string> temCombine = new List<string>();
        List<string> temRead = new List<string>();
        if (instance.df.toolsGot != null)
            temGot.AddRange(instance.df.toolsGot);
        foreach (Transform t in Tools.ToolRoot)
        {
            temHaving.Add(t.name);
            if (!temGot.Contains(t.name))
                temGot.Add(t.name);
            ClickOnTools tool = t.GetComponent<ClickOnTools>();
            temType.Add((int)tool.GetToolType());
            temTimes.Add(tool.useTimes);
            temCombine.Add(tool.combineName);
            temRead.Add(tool.readName);
        }
        instance.df.toolsGot = temGot.ToArray();
        instance.df.toolsHaving = temHaving.ToArray();
        instance.df.toolsType = temType.ToArray();
        instance.df.toolsTimes = temTimes.ToArray();
        instance.df.toolsCombineName = temCombine.ToArray();
        instance.df.toolsReadName = temRead.ToArray();
        SaveDataToJson();
    }

    /// <summary>
    /// Records the path once in deletePath and removes it from openPath, so OpenOjs will not reopen
    /// it.
    /// </summary>
    public void SaveDeletePath(string path)
    {
        if (path == string.Empty)
            return;
        List<string> temDPath = new List<string>();
        if (instance.df.deletePath != null)
        {
            foreach (string te in instance.df.deletePath)
            {
                temDPath.Add(te);
            }
        }
        if (!temDPath.Contains(path))
            temDPath.Add(path);

        ReMoveOpenPath(path);
        instance.df.deletePath = temDPath.ToArray();
        SaveDataToJson();
    }

    public void SaveDeletePath(Transform tr)
    {
        SaveDeletePath(GetEntirePath(tr));
    }

    /// <summary>
    /// Un-deletes a path. Only the first occurrence is removed.
    /// </summary>
    public void DeletePathRemove(string str)
    {
        if (instance.df == null || instance.df.deletePath == null)
            return;
        List<string> temList = new List<string>();

        temList.AddRange(instance.df.deletePath);
        temList.Remove(str);
        instance.df.deletePath = temList.ToArray();
        SaveDataToJson();
    }

    /// <summary>
    /// Adds the path to openPath and removes it from falseNames. Together with SaveSetFalse this
    /// keeps a path in at most one of the two lists.
    /// </summary>
    public void SaveOpenPath(string path)
    {
        if (path == string.Empty)
            return;
        List<string> temOPath = new List<string>();
        if (instance.df.openPath != null)
        {
            temOPath.AddRange(instance.df.openPath);
        }
        if (!temOPath.Contains(path))
            temOPath.Add(path);

        RemoveFalseNames(path);
        instance.df.openPath = temOPath.ToArray();
        SaveDataToJson();
    }

    public void SaveOpenPath(Transform tr)
    {
        SaveOpenPath(GetEntirePath(tr));
    }

    /// <summary>
    /// Does nothing when the path is empty or openPath is null.
    /// </summary>
    public void ReMoveOpenPath(string path)
    {
        if (path == string.Empty)
            return;
        if (instance.df.openPath == null)
            return;

        List<string> temOPath = new List<string>();
        temOPath.AddRange(instance.df.openPath);
        temOPath.Remove(path);
        instance.df.openPath = temOPath.ToArray();
        SaveDataToJson();
    }

    void SaveDataToJson()
    {
        PlayerPrefs.SetString("Y" + GameStart.level.ToString(), JsonUtility.ToJson(instance.df));
    }

    /// <summary>
    /// Clears the save for level l, which need not be the current level, by storing an empty string
    /// that Awake treats as no save. Level 4 also resets "Y4Cat" to 0. Steps is cleared for any l,
    /// but the in-memory df is left unchanged.
    /// </summary>
    public void DeletData(int l)
    {
        PlayerPrefs.SetString("Y" + l, string.Empty);
        if (l == 4)
        {
            PlayerPrefs.SetInt("Y4Cat", 0);
        }
        Steps.ClearSteps();
    }

    /// <summary>
    /// Builds a slash path from below the object named "Panel" down to tr, matching the
    /// PanelManager.panel.Find lookups. For Panel/Room/Door/Knob, Knob gives "Room/Door/Knob". A
    /// null tr gives an empty string.
    /// </summary>
    public static string GetEntirePath(Transform tr)
    {
        if (tr == null)
            return string.Empty;
        return GetEntirePath(tr, tr.name);
    }

    static string GetEntirePath(Transform tr, string path)
    {
        if (tr.parent != null && tr.parent.name != "Panel")
        {
            if (path == string.Empty)
                path = tr.name;
            path = path.Insert(0, tr.parent.name + "/");
            path = GetEntirePath(tr.parent, path);
        }
        return path;
    }
}


/// <summary>
/// JsonUtility serializes only instance fields, so the static instance field is never written to
/// the save.
/// </summary>
public class DataForSave
{
    public string[] finishSteps;
    public string[] toolsHaving;
    public string[] toolsCombineName;
    public string[] toolsReadName;
    public int[] toolsType;
    public string[] toolsGot;
    public int[] toolsTimes;

    public string[] deletePath;
    public string[] openPath;
    public string[] falseNames;
    public static DataForSave instance;
}
