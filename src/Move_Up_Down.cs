/*
 * Moves this object back and forth along y, or along x when isX is set, after delayTime, either at
 * start or on a click. It destroys the object when the motion ends unless stayNotDestroy is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 上下升降
/// 可被点击
/// </summary>
public class Move_Up_Down : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// 上下运动的 高度
    /// </summary>
    public float upDistance = 1.0f;

    /// <summary>
    /// 运动时间
    /// </summary>
    public float moveTime = 0.4f;

    /// <summary>
    /// 执行次数
    /// </summary>
    public int times = 4;

    /// <summary>
    /// 移动的方式
    /// </summary>
    public Ease easeType = Ease.OutBack;

    /// <summary>
    /// 延迟启动
    /// </summary>
    public float delayTime = 0.2f;

    /// <summary>
    /// 需要点击开始运行
    /// </summary>
    public bool needToClick = false;

    /// <summary>
    /// 升降上下 还是 左右
    /// </summary>
    public bool isX = false;

    /// <summary>
    /// true则不删除 物体
    /// </summary>
    public bool stayNotDestroy = false;


    public void OnPointerClick(PointerEventData eventData)
    {
        // Not gated by needToClick. The object only gets clicks while its Image is a raycast
        // target, which Start enables in click mode.
        Invoke("Move", delayTime);
    }


    private void Start()
    {
        if (!needToClick)
        {
            Invoke("Move", delayTime);
        }
        else
        {
            GetComponent<Image>().raycastTarget = true;
        }
    }


    private void MoveUpDown()
    {
        // Yoyo loops alternate going out and coming back, so the default four loops end at the
        // start position; an odd count ends upDistance away.
        transform.DOMoveY(transform.position.y + upDistance , moveTime).SetEase(easeType).SetLoops(times, LoopType.Yoyo).OnKill(() => {
            if (stayNotDestroy == false)
            {
                Destroy(this.gameObject);
                
            }
        });
    }


    private void MoveLR()
    {

        // upDistance is reused here as the horizontal offset.
        transform.DOMoveX(transform.position.x + upDistance, moveTime).SetEase(easeType).SetLoops(times, LoopType.Yoyo).OnKill(() => {
            if (stayNotDestroy == false)
            {
                Destroy(this.gameObject);
            }
        });

    }


    private void Move()
    {
        if (isX == false)
        {
            MoveUpDown();
        }
        else
        {
            MoveLR();
        }
    }
}
