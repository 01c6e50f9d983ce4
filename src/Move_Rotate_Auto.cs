/*
 * Rotates this image about z by rotateAngle after delayTime, either at start or after a click.
 * When the rotation ends, it re-enables clicks or destroys the object, as configured.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 游戏启动时 自动执行的 旋转
/// </summary>
public class Move_Rotate_Auto : MonoBehaviour,  IPointerClickHandler {

    public Ease ease = Ease.Linear;

    /// <summary>
    /// 是在点击时触发
    /// </summary>
    public bool needToClick;

    public bool onlyOnce = true;

    /// <summary>
    /// 旋转 度数
    /// </summary>
    public float rotateAngle;

    /// <summary>
    /// 旋转 时间
    /// </summary>
    public float rotateTime;
    /// <summary>
    /// 延迟触发时间
    /// </summary>
    public float delayTime;

    public int loopTimes;

    public LoopType loopType;

    public bool stay;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (needToClick)
        {
            Invoke("RotateThis", delayTime);
        }
    }


    private void Start()
    {
        // Automatic rotation is skipped once PlayerPrefs under this object's name holds 6, the
        // value RotateThis writes, so it plays only until it has run once.
        if (needToClick == false && PlayerPrefs.GetInt(this.name) != 6)
        {
            Invoke("RotateThis", delayTime);
        }
    }

    private void RotateThis()
    {
        GetComponent<Image>().raycastTarget = false;

        // The target z is absolute: the current angle plus rotateAngle. FinishDo runs from OnKill
        // after all loops end.
        transform.DORotate(new Vector3(0, 0, transform.rotation.eulerAngles.z + rotateAngle), rotateTime).SetEase(ease).SetLoops(loopTimes,loopType).OnKill(FinishDo);
        PlayerPrefs.SetInt(this.name, 6);
    }

    private void FinishDo()
    {
        if (onlyOnce == false)
        {
            GetComponent<Image>().raycastTarget = true;
           

        }
        if (stay == false)
        {
            Destroy(this.gameObject);
        }
    }
}
