/*
 * Runs a picture-combination lock in which each target image cycles through the sprite list when
 * clicked. The targets' picture indices are joined into a key and compared with a prefix of
 * CorrectKey. On a match it records a step, shows and hides objects, and plays the door sound.
 * With a switch button assigned, clicks no longer check the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class PictureKeyDoor : MonoBehaviour
{
    public GameObject btnSwitch;

    public List<GameObject> changeTars;
    public int checkCounts;//只比较几位数
    public List<int> picStartNums;
    public List<Sprite> pictures;
    public string CorrectKey;//正确顺序
    private string _nowKey;//当前答案几个数
    public List<string> Steps_Need;
    public string Steps_Add;
    public List<GameObject> OpenTars;
    public List<GameObject> CloseTars;
    public string SceneName;
    public List<string> PathsOpenTars;
    public List<string> PathsCloseTars;
    public bool doFade=true, doScale;
    public bool finishClick;
    public List<string> destoryToolNames;
    void Start()
    {
        // A checkCounts of 0 means every target takes part in the comparison.
        if (checkCounts == 0)
            checkCounts = changeTars.Count;
        for (int i = 0; i < changeTars.Count; i++)
        {
            // Target i starts on picture picStartNums[i], so picStartNums must have at least as
            // many entries as changeTars.
            changeTars[i].AddComponent<ClickToChangePic>().Sets(this, pictures[picStartNums[i]],picStartNums[i]);
        }
        if (btnSwitch != null)
        {
            btnSwitch.name = "SwitchButton";
            btnSwitch.AddComponent<ClickToChangePic>().Sets(this, null, 0);
        }

    }
    bool isFinished;
    public void ClickThePicture(ClickToChangePic child)
    {
        // After a solve, clicks are ignored unless finishClick is set.
        if (!finishClick && isFinished)
            return;
        // Indices wrap around; with 4 pictures, index 3 goes to 0.
        child.pictureID++;
        if (child.pictureID >= pictures.Count)
            child.pictureID = 0;
        child.ChangeSprite(pictures[child.pictureID]);
        SoundsManager.PlaySound_Key();
        if (btnSwitch == null)
            TryToOpen();
    }

    public void TryToOpen()
    {
        if (Steps_Need.Count > 0 && !Steps.CheckStep(Steps_Need))
            return;
        _nowKey = string.Empty;
        foreach (var item in changeTars)
        {
            // Indices are joined as digits: ids 1, 0, 3 give "103", and with checkCounts 2 only
            // "10" is compared with CorrectKey's first two characters.
            _nowKey += item.GetComponent<ClickToChangePic>().pictureID;
        }
        if (_nowKey.Substring(0, checkCounts) != CorrectKey.Substring(0, checkCounts))
        {
            Debug.Log(_nowKey.Substring(0, checkCounts));
            Debug.Log(CorrectKey.Substring(0, checkCounts));
            return;
        }

        if (!string.IsNullOrEmpty(Steps_Add))
            Steps.AddStep(Steps_Add);
        ShowAndHide.ShowHide(SceneName, PathsCloseTars, PathsOpenTars, OpenTars, CloseTars,doFade,doScale, destoryToolNames);

        SoundsManager.PlaySound_OpenDoor();
        isFinished = true;
    }
}
