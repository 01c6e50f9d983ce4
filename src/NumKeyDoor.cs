/*
 * Opens a door from a combination of text keys. Start gives each key a ClickToChangeNum or
 * ClickToChangeText handler, and changes reach UpdateNowKey, directly or through RotatePanel's
 * slide. UpdateNowKey concatenates the key texts. On a match with CorrectKey, it records steps,
 * may hide panels and load a scene, destroys and opens objects found by path under
 * PanelManager.pageRoot while saving those changes, and runs ShowAndHide. A non-matching
 * combination removes the steps a match would add.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 数字锁 打开门
/// </summary>
public class NumKeyDoor : MonoBehaviour {

    /// <summary>
    /// 数字按钮 物体
    /// </summary>
    public List<GameObject> Keys;

    /// <summary>
    /// 数字按钮 物体 ２号
    /// </summary>
    public List<Text> keys2;

    /// <summary>
    /// 数字按钮 物体 转动操作的 物体
    /// </summary>
    public List<Transform> keysPanels;

    /// <summary>
    /// 终点位置
    /// </summary>
    public Transform rotatePanelY;

    /// <summary>
    /// 是用数字还是用文字
    /// </summary>
    public bool NotNums;

    /// <summary>
    /// Steps that must already hold before a correct combination opens the door. stepBeforeNeed is
    /// added just before this check.
    /// </summary>
    public List<string> Step_Need;

    /// <summary>
    /// 改变之后的文字
    /// </summary>
    public List<string> ChangeText;

    /// <summary>
    /// 输入正确后打开的物体
    /// </summary>
    public List<GameObject> OpenTargets;

    /// <summary>
    /// 输入正确后 关闭的物体
    /// </summary>
    public List<GameObject> CloseTargets;

    /// <summary>
    /// Paths_Close and Paths_Open go to ShowAndHide, while closePath and openPath are handled
    /// directly in UpdateNowKey.
    /// </summary>
    public List<string> Paths_Close;
    public List<string> closePath;

    public List<string> Paths_Open;
    public List<string> openPath;
    /// <summary>
    /// 正确答案的字符串
    /// </summary>
    public string CorrectKey = string.Empty;

    /// <summary>
    /// 完成后的步骤
    /// </summary>
    public string Step_Add = string.Empty;

    /// <summary>
    /// 完成之前添加的步骤
    /// </summary>
    public string stepBeforeNeed = string.Empty;

    /// <summary>
    /// 本场景名
    /// </summary>
    public string SceneName = string.Empty;

    /// <summary>
    /// 动画时 是否进行缩放
    /// </summary>
    public bool doscale;

    /// <summary>
    /// 当前的密码
    /// </summary>
    private string NowKey = string.Empty;

    public bool doFade = true;

    /// <summary>
    /// 是否要卸载掉本场景 
    /// </summary>
    public bool unloadScene;

    /// <summary>
    ///  需要被摧毁的道具名字
    /// </summary>
    public List<string> destoryToolNames;

    /// <summary>
    /// 关键词读取完之后 物体还可以再次被点击改变
    /// </summary>
    public bool finishContinue = false;
    
 
    private void Start()
    {
        foreach (GameObject tar in Keys)
        {
            if (tar == null)
            { continue; }

            if (NotNums == false)
            {
                ClickToChangeNum.AddClickToChangeNum(tar, this);
            }
            else
            {
                ClickToChangeText.AddClickToChangeText(tar, this, ChangeText);
            }
        }
    }

    /// <summary>
    /// 每次点击 == run
    /// </summary>
    public void UpdateNowKey()
    {
        SoundsManager.PlaySound_Key();

        NowKey = string.Empty;
        for (int i = 0; i < Keys.Count; i++)
        {
            // Keys are read in list order, so CorrectKey must give characters in that order. Every
            // key needs a Text component here.
            NowKey += Keys[i].GetComponent<Text>().text;
        }

        if (NowKey == CorrectKey)
        {
            SoundsManager.PlaySound_OpenDoor();
            // Added before the Step_Need check, so it stays recorded even when that check fails
            // and the method returns.
            if (string.IsNullOrEmpty(stepBeforeNeed) == false)
            {
                Steps.AddStep(stepBeforeNeed);
            }

            if (Step_Need.Count > 0)
            {
                if (Steps.CheckStep(Step_Need) == false)
                {
                    return;
                }
            }

            
            if (string.IsNullOrEmpty(Step_Add) == false)
            {
                Steps.AddStep(Step_Add);
            }

            if (unloadScene == true)
            {
                //先卸载 之前场景的面版
                ClickToLoad loader;
                // Starts at 1, so the first child of pageRoot stays active while every other panel
                // is hidden.
                for (int i = 1; i < PanelManager.pageRoot.childCount; i++)
                {
                    PanelManager.pageRoot.GetChild(i).gameObject.SetActive(false);
                }
                PanelManager.GetInstance().BackToMain.SetActive(false);

                loader = GetComponent<ClickToLoad>();
                if (loader != null)
                {
                    loader.LoadScene();
                }

            }

            if (closePath.Count > 0)
            {
                foreach (string str in closePath)
                {
                    Transform closeTar = PanelManager.pageRoot.Find(str);
                    if (closeTar != null)
                    {
                        // Destroy takes effect at the end of the frame, so the transform is still
                        // valid for GetEntirePath on the next line.
                        Destroy(closeTar.gameObject);
                        GameSave.instance.SaveDeletePath(GameSave.GetEntirePath(closeTar));
                    }
                }
            }

            if (openPath.Count > 0)
            {
                foreach (string str in openPath)
                {
                    Transform openTar = PanelManager.pageRoot.Find(str);
                    if (openTar != null)
                    {
                        openTar.gameObject.SetActive(true);
                    }
                    GameSave.instance.SaveOpenPath(GameSave.GetEntirePath(openTar));
                }
            }

            ShowAndHide.ShowHide(SceneName, Paths_Close, Paths_Open, OpenTargets, CloseTargets,doFade,doscale, destoryToolNames);

            // Unless finishContinue is set, the key texts stop receiving clicks after success.
            if (finishContinue == false)
            {
                for (int i = 0; i < Keys.Count; i++)
                {
                    Keys[i].GetComponent<Text>().raycastTarget = false;
                }
            }
            
        }
        else
        {
            //if not correct && have done
            
            Steps.RemoveSteps(Step_Add);
            // When a correct combination is changed to a wrong one, both steps it added are
            // withdrawn.
            Steps.RemoveSteps(stepBeforeNeed);
        }
    }

    /// <summary>
    /// 点击 按钮 执行转动  
    /// </summary>
    /// <param name="k"></param>
    public void RotatePanel(GameObject k)
    {
        Text keys = k.GetComponent<Text>();
        if (keys != null)
        {
            keys.raycastTarget = false;
            // keysPanels and keys2 are indexed in parallel with Keys, so a key's position in Keys
            // picks its panel and its second text.
            int index = Keys.IndexOf(k);
            if (index >= 0)
            {
                Transform rotatingTar = keysPanels[index];
                // Stops any tween still running on this panel before the new slide starts.
                rotatingTar.DOKill();
                Vector3 rawPos = rotatingTar.position;
                // The panel slides to rotatePanelY's height over 0.2 seconds. Only when that ends
                // do both texts change, the panel snap back to rawPos and the key accept clicks
                // again, so one key cannot start a second slide midway.
                rotatingTar.DOMoveY(rotatePanelY.position.y, 0.2f).SetEase(Ease.Linear).OnKill(() =>
                {
                    ClickToChangeNum.ChangText(k.transform);
                    ClickToChangeNum.ChangText(keys2[index].transform);
                    rotatingTar.position = rawPos;
                    keys.raycastTarget = true;

                    UpdateNowKey();
                });
                
            }
        }
    }
}
