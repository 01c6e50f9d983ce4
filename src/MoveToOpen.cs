/*
 * Runs a swap puzzle. Each object in moveTars gets a ClickToMove holding its list index as an
 * order string. ClickATarget selects one object, then swaps its position and order with a second
 * object within maxDistance. The orders are concatenated in list order into nowOrder; when that
 * equals correctOrder after a swap tween ends, FinishTrans checks steps, disables the objects and
 * runs ShowAndHide.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class MoveToOpen : MonoBehaviour {
    #region 按钮物体
    /// <summary>
    /// 门的播放条件
    /// </summary>
    public List<string> stepsNeeds;

    /// <summary>
    /// 门播放完之后 添加的 步骤
    /// </summary>
    public string stepsAdd;

    /// <summary>
    /// 正确的排列顺序
    /// </summary>
    public string correctOrder;

    [HideInInspector]
    public string nowOrder;

    /// <summary>
    /// 会被移动的物体
    /// </summary>
    public List<GameObject> moveTars;
    #endregion

    /// <summary>
    /// 开门时会被打开的物体
    /// </summary>
    public List<GameObject> openTars;

    /// <summary>
    /// 会被关闭的物体
    /// </summary>
    public List<GameObject> closeTars;

    public string sceneName;

    /// <summary>
    /// 要保存的 路径
    /// </summary>
    public List<string> openPaths;

    /// <summary>
    /// 关闭时保存的 路径
    /// </summary>
    public List<string> closePaths;

    public bool doFade;

    public bool doScale = true;

    /// <summary>
    ///  需要被摧毁的道具名字
    /// </summary>
    public List<string> destoryToolNames;

    public float maxDistance = 1000;

    /// <summary>
    /// 没点击时颜色
    /// </summary>
    public Color normalColor = Color.white;
    /// <summary>
    /// 点击之后
    /// </summary>
    public Color choosingColor = Color.red;

    /// <summary>
    /// False while a swap tween runs, and for good after a successful finish, blocking every click.
    /// </summary>
    private bool _on = true;

    private Transform choosingTar;

    private void Start()
    {
        for (int i = 0; i < moveTars.Count; i++)
        {
            ClickToMove.AddClickToMove(moveTars[i], this, i.ToString());
        }

    }

    public void ClickATarget(Transform tr)
    {
        if (_on == false)
        {
            return;
        }

        if (choosingTar == null)
        {
            choosingTar = tr;
            tr.GetComponent<Image>().color = choosingColor;
        }
        else
        {
            // Clicking the selected object again only deselects it.
            if (choosingTar == tr)
            {
                choosingTar = null;
                tr.GetComponent<Image>().color = normalColor;
                
            }
            else
            {
                // A pair that is too far apart is ignored, and the selection stays.
                if (Vector3.Distance(tr.position, choosingTar.position) > maxDistance)
                {
                    Debug.Log(Vector3.Distance(tr.position, choosingTar.position) + " > maxDistance");
                    return;
                }

                _on = false;

                Vector3 pos = tr.position;
                Vector3 pos2 = choosingTar.position;
                tr.GetComponent<Image>().color = choosingColor;
                tr.DOMove(pos2, 0.2f).OnKill(() =>
                {
                    _on = true;
                   
                    choosingTar.GetComponent<Image>().color = normalColor;
                    tr.GetComponent<Image>().color = normalColor;
                    choosingTar = null;
                    // UpdateOrders already rebuilt nowOrder at the end of this call, before the
                    // tween ended, so the comparison includes this swap.
                    if (correctOrder == nowOrder)
                    {
                        FinishTrans();
                    }
                });

                choosingTar.DOMove(pos, 0.2f);

                // Swapping the order strings keeps each order equal to the index of the slot the
                // object now occupies. Swapping objects 0 and 2 of three gives nowOrder "210".
                ChangeOrder(choosingTar, tr);
            }
        
        }
      
        UpdateOrders();
    }

    private void ChangeOrder(Transform t,Transform t2)
    {
        string temp = t.GetComponent<ClickToMove>().order;
        t.GetComponent<ClickToMove>().order = t2.GetComponent<ClickToMove>().order;
        t2.GetComponent<ClickToMove>().order = temp;
        SoundsManager.PlaySound_Key();
    }

    /// <summary>
    /// Reads orders in moveTars list order, not on-screen order.
    /// </summary>
    private void UpdateOrders()
    {
        nowOrder = string.Empty;
        foreach(GameObject go in moveTars)
        {
            nowOrder += go.GetComponent<ClickToMove>().order;
        }

        Debug.Log(nowOrder);
    }

    private void FinishTrans()
    {
        // A failed step check returns with _on still true, so swapping can continue.
        if (stepsNeeds.Count > 0)
        {
            if (Steps.CheckStep(stepsNeeds) == false)
            {
                return;
            }
        }
        SoundsManager.PlaySound_OpenDoor();
        
        for (int i = 0; i < moveTars.Count; i++)
        {
            moveTars[i].GetComponent<Image>().raycastTarget = false;
        }

        if (string.IsNullOrEmpty(stepsAdd) == false)
        {
            Steps.AddStep(stepsAdd);
        }
        
        ShowAndHide.ShowHide(sceneName, closePaths, openPaths, openTars, closeTars,doFade,doScale,destoryToolNames);

        _on = false;
    }
}
