/*
 * Keeps one static, in-memory list of step names shared by all callers. AddStep stores a name only
 * once and persists it through GameSave. RemoveSteps tells GameSave only when the name was
 * actually held. ClearSteps empties just the in-memory list and makes no GameSave call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 检查步骤记录
/// </summary>
public class Steps
{
    //步骤列表
    static List<string> gameSteps = new List<string>();

    public static string[] levelSteps
    {
        get
        {
            // ToArray returns a new array, so callers who edit the result leave the stored list
            // unchanged.
            return gameSteps.ToArray();
        }
    }

    /// <summary>
    /// 添加步骤
    /// </summary>
    /// <param name="str"></param>
    public static void AddStep(string str)
    {
        // Duplicate guard: adding "A" twice stores, saves and logs it only once.
        if (!gameSteps.Contains(str))
        {
            gameSteps.Add(str);
            GameSave.instance.SaveStep(str);
            Debug.Log("Save& add: " + str);
        }
    }

    /// <summary>
    /// 检查一系列的步骤
    /// </summary>
    /// <param name="strs">要检查的步骤</param>
    /// <returns>ture为都有，false为都没有</returns>
    public static bool CheckStep(List<string> strs)
    {
        // Starts true and is only ever set to false, so one missing step makes the result false;
        // an empty list returns true. The loop never breaks early, so every step is logged.
        bool back = true;
        foreach (var step in strs)
        {
            if (!gameSteps.Contains(step))
            {
                back = false;
            }
            Debug.Log("check: " + step + "  " + back);
        }
        return back;
    }

    public static void ShowSteps()
    {
        string s = string.Empty;
        foreach (var step in gameSteps)
        {
            // Each step is prefixed with an underscore; steps "A" and "B" give "_A_B".
            s = s + "_" + step;
        }
        Debug.Log("All: "+s);
    }


    /// <summary>
    /// 查看是否有步骤
    /// </summary>
    /// <param name="str">要查看的步骤</param>
    /// <returns></returns>
    public static bool CheckStep(string str)
    {
        return gameSteps.Contains(str);
    }

    /// <summary>
    /// 移除某一步骤
    /// </summary>
    /// <param name="remove">要移除的步骤</param>
    public static void RemoveSteps(string remove)
    {
        // Remove returns false when the name is absent, so GameSave is called only for steps that
        // were held.
        if (gameSteps.Remove(remove))
        {
            GameSave.instance.RemoveStep(remove);
        }
    }

    /// <summary>
    /// 清除所有的步骤
    /// </summary>
    public static void ClearSteps()
    {
        // Only the in-memory list is replaced; nothing is removed through GameSave here.
        gameSteps = new List<string>();
    }
}
