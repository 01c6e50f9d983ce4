/*
 * Checks a typed code built from clickable key images. Start registers each key with ClickToInput
 * under the inputText string at the same index, and every press arrives through InputAKey.
 * InputAKey grows the entry, either freely or only in the correct order, shows it, and calls
 * CheckKeys. On an exact match, CheckKeys checks the required steps, records a new step and runs
 * ShowAndHide. ClearInPut empties the entry and restores every key's color and clickability.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 键盘输入密码门
/// </summary>
public class InputDoor : MonoBehaviour {

    public List<GameObject> keys;
    public string correctText = string.Empty;
    private string nowKey = string.Empty;


    public Button clearButton;

    public Color clearColor = Color.clear;
    public Color normalColor = Color.white;
    public Color choosingColor = Color.black;

    /// <summary>
    /// 对应的 key 物体
    /// </summary>
    public List<string> inputText;

    /// <summary>
    /// 显示当前输入
    /// </summary>
    public Text showNowText;

    /// <summary>
    /// 是否能重复 输入
    /// </summary>
    public bool canRepeat = true;


    public int maxInputLength = 0;

    public bool mustCorrectOrder = false;

    /// <summary>
    /// 完成之后 需要的步骤
    /// </summary>
    public List<string> steps_Need;

    public bool rawColor;
    /// <summary>
    /// 是否用碰撞形体来检测点击
    /// </summary>
    public bool useCollider = false;
    /// <summary>
    /// 完成之后 添加的步骤
    /// </summary>
    public string steps_Add = string.Empty;

    /// <summary>
    /// 本场景名
    /// </summary>
    public string sceneName = string.Empty;

    /// <summary>
    /// 输入之后会关闭的物体
    /// </summary>
    public List<GameObject> closeTars;

    /// <summary>
    /// 输入之后会出现的物体
    /// </summary>
    public List<GameObject> openTars;
    /// <summary>
    /// 打开之后存档的路径
    /// </summary>
    public List<string> closePath;

    /// <summary>
    /// 关闭之后 存档的路径
    /// </summary>
    public List<string> openPath;

    /// <summary>
    /// 打开关闭时 是否进行缩放动画
    /// </summary>
    public bool doScale = true;

    /// <summary>
    ///  需要被摧毁的道具名字
    /// </summary>
    public List<string> destoryToolNames;


    /// <summary>
    /// 完成之后不会点击其他键了
    /// </summary>
    public bool finishStop = true;


    public bool doFade;

    private void Start()
    {
        if (showNowText != null)
        {
            showNowText.text = nowKey;
        }

        // Zero or less makes the limit follow the code length; a correctText of "4721" allows four
        // characters.
        if (maxInputLength <= 0)
        {
            maxInputLength = correctText.Length;
        }

        for (int i = 0; i < keys.Count; i++)
        {
            // Keys past the end of inputText stop the loop, so those keys get no ClickToInput.
            if (i >= inputText.Count)
            {
                Debug.Log("InputText.Count Out Of Rang!!!!!");
                return;
            }
            Image ima = keys[i].GetComponent<Image>();
           

            // normalColor is overwritten for each key before being passed on, so each key keeps
            // its own image color.
            if (rawColor)
            {
                normalColor = ima.color;
            }

            if (useCollider)
            {
                ima.raycastTarget = false;
            }

            ClickToInput.AddClickToInput(this, inputText[i], keys[i], normalColor, choosingColor);
        }

        if (clearButton != null)
        {
            clearButton.onClick.AddListener(ClearInPut);
        }
    }


    public void InputAKey(string str)
    {
        if (mustCorrectOrder == false)
        {
            // Overflow clears the whole entry, including the new character. With a three-character
            // limit, "123" followed by "4" leaves an empty entry.
            nowKey += str;
            if (nowKey.Length > maxInputLength)
            {
                nowKey = string.Empty;
            }
            
        }
        else
        {

            // In ordered mode, a wrong character, or any press after the code is complete,
            // restarts the entry; a press equal to the first code character begins a new one. For
            // "1213", entering 1, 2, 1, 1 leaves "1".
            if (nowKey.Length >= correctText.Length || str != correctText.Substring(nowKey.Length, 1))
            {
                nowKey = string.Empty;
                if (str == correctText.Substring(0, 1))
                {
                    nowKey = correctText.Substring(0, 1);
                }
            }
            else
            {
                nowKey += str;
               
            }
        }


        if (showNowText != null)
        {
            showNowText.text = nowKey;
        }

        CheckKeys();

        SoundsManager.PlaySound_Key();
    }

    public void ClearInPut()
    {
        nowKey = string.Empty;
        if (showNowText != null)
        {
            showNowText.text = string.Empty;
        }

        foreach (GameObject go in keys)
        {
            Image ima = go.GetComponent<Image>();
            ima.color = clearColor;
            ima.raycastTarget = true;
        }
    }

    /// <summary>
    /// 点击一键盘之后会run
    /// </summary>
    public void CheckKeys()
    {
        // Only an exact match goes on; partial entries just log.
        if (correctText != nowKey)
        {
            Debug.Log(nowKey + " :  " + correctText);
            return;
        }

        //key 步骤检查
        if (steps_Need.Count > 0)
        {
            // Failing the step requirement wipes the entry, so the code must be typed again.
            if (Steps.CheckStep(steps_Need) == false)
            {
                nowKey = string.Empty;
                if (showNowText != null)
                {
                    showNowText.text = nowKey;
                }
                return;
            }
        }

        if (string.IsNullOrEmpty(steps_Add) == false)
        {
            Steps.AddStep(steps_Add);
        }

        //检查通过 进行开门动画

        ShowAndHide.ShowHide(sceneName, closePath, openPath, openTars, closeTars, doFade,doScale,destoryToolNames);

        // With raycasting off on the key images, further presses stop; ClearInPut turns it back
        // on.
        if (finishStop == true)
        {
            foreach (GameObject go in keys)
            {
                go.GetComponent<Image>().raycastTarget = false;
            }

        }

        

    }

    public void ClearButtonColor()
    {
        foreach (GameObject go in keys)
        {
            Image ima = go.GetComponent<Image>();
            if (ima != null)
            {
                // Uses Color.clear rather than clearColor, and skips keys that have no Image.
                ima.color = Color.clear;
            }
        }
    }


}
