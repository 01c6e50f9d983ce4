/*
 * Runs a rotating-key puzzle. Start gives each object in gos a ClickToRotate handler.
 * UpdateNowKeys copies every piece's nowRotate into nowKeys, and OpenDoor then checks the
 * Step_Need steps and compares nowKeys with correctKeys. On a match it adds Step_Add, records the
 * extra open and closed paths, shows and hides targets through ShowAndHide, and saves 6 under the
 * object's name. When 6 is already saved, Start snaps each piece to its correct angle and wires no
 * clicks.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotateKeyDoor : MonoBehaviour
{
    [SerializeField]
    [TooltipAttribute("旋转的角度")]
    public float rotateAngle = 0;

    public List<GameObject> gos;
    public float[] correctKeys;
    [HideInInspector]
    public float[] nowKeys;

    public List<string> Step_Need;

    public List<GameObject> CloseTars;
    public List<GameObject> OpenTars;
    public string SceneName;
    public List<string> CloseSceneNames;
    public List<string> OpenSceneNames;

    public List<string> otherOpenPath;
    public List<string> otherClosePath;

    /// <summary>
    /// Tolerance in degrees used by EqualFloat for each key.
    /// </summary>
    public float x = 1;

    public string Step_Add = string.Empty;

    /// <summary>
    /// When true, the pieces stay rotatable after solving, and turning them off the solution
    /// removes Step_Add again.
    /// </summary>
    public bool finishCanRotate = false;
    public List<string> destoryToolsNames;
    public bool IsDestory = true;
    public bool doFade = false;
    public bool doScale = false;
    private void Start()
    {
        if (PlayerPrefs.GetInt(name) == 6)
        {
            for (int i = 0; i < gos.Count; i++)
            {
                gos[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, correctKeys[i]));
            }
            return;
        }
        foreach (var item in gos)
        {
            ClickToRotate.AddClickToRotate(item, rotateAngle, this);
        }
        // Sized from correctKeys; UpdateNowKeys reads gos at the same indices, so gos needs at
        // least as many entries.
        nowKeys = new float[correctKeys.Length];
    }

    public void UpdateNowKeys()
    {
        SoundsManager.PlaySound_Key();
        for (int i = 0; i < nowKeys.Length; i++)
        {
            nowKeys[i] = gos[i].GetComponent<ClickToRotate>().nowRotate;
        }
        //判断是否开门
        OpenDoor();
    }

    /// <summary>
    /// An angle matches when its difference is within x of 0 or of 360, so wrap-around counts. With
    /// x = 1, 0 against 359.5 differs by 359.5, which is not below 359, so it matches; 0 against
    /// 180 fails.
    /// </summary>
    private bool EqualFloat(float[] a, float[] b, float x)
    {
        if (a.Length != b.Length)
        {
            return false;
        }
        for (int i = 0; i < a.Length; i++)
        {
            if (Mathf.Abs(a[i] - b[i]) > x && Mathf.Abs(a[i] - b[i]) < 360 - x)
            {
                return false;
            }
        }
        return true;
    }

    private void OpenDoor()
    {
        //判断步骤是否完成
        if (Step_Need.Count > 0)
        {
            if (!Steps.CheckStep(Step_Need))
            {
                return;
            }
        }

        //判断是否摆正
        if (correctKeys.Length != 0)
        {
            if (!EqualFloat(correctKeys, nowKeys, x))
            {
                if (finishCanRotate)
                {
                    if (Step_Add != string.Empty)
                    {
                        Steps.RemoveSteps(Step_Add);
                    }
                }
                return;
            }
        }
        //如果步骤名不为空则增加步骤
        if (!string.IsNullOrEmpty(Step_Add))
        {
            Steps.AddStep(Step_Add);
        }

        //作用于外部
        if (otherClosePath.Count > 0)
        {
            foreach (var item in otherClosePath)
            {
                GameSave.instance.SaveSetFalse(item);
            }
        }
        if (otherOpenPath.Count > 0)
        {
            foreach (var item in otherOpenPath)
            {
                GameSave.instance.SaveOpenPath(item);
            }
        }

        SoundsManager.PlaySound_OpenDoor();
        //显示隐藏
        ShowAndHide.ShowHide(SceneName, CloseSceneNames, OpenSceneNames, OpenTars, CloseTars, doFade, doScale, destoryToolsNames);
        // Locks each piece by setting finish on its ClickToRotate.
        if (!finishCanRotate)
        {
            for (int i = 0; i < gos.Count; i++)
            {
                gos[i].GetComponent<ClickToRotate>().finish = true;
            }
        }
        PlayerPrefs.SetInt(name, 6);
    }
}
