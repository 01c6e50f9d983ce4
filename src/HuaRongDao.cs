/*
 * Runs a sliding-block puzzle on a 4-by-5 grid. Sets builds each block's starting cells and the
 * goal cells. Once the panel reaches unit scale, StartCor attaches an HRDClick to every block
 * object and fills the shared occupancy list. HRDClick calls Move with a one-cell step; Move tests
 * the new cells against occupancy and the grid bounds, commits them, then tweens the block by
 * moveDis. When that tween ends, CheckIfCorrect tests whether the main block covers the goal cells
 * and, if so, runs ShowAndHide and locks further moves. Re-enabling the object rebuilds the layout
 * and calls ReturnToBegin on every block.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 赫容道管理类
/// </summary>
public class HuaRongDao : MonoBehaviour {

    public bool doScale = true;

    /// <summary>
    ///  （可拖拽）的物体
    /// </summary>
    public List<GameObject> blocks;

    /// <summary>
    /// 主体物体
    /// </summary>
    public GameObject important;

    /// <summary>
    /// 拖拽判定 点1
    /// </summary>
    public Transform dis1;

    /// <summary>
    /// 拖拽判定 点二
    /// </summary>
    public Transform dis2;


    #region Show & Hide

    /// <summary>
    /// 被打开的物体
    /// </summary>
    public List<GameObject> opens;
    /// <summary>
    /// 被关闭的 物体
    /// </summary>
    public List<GameObject> closes;

    public string sceneName;
    /// <summary>
    /// 需要被打开的路径
    /// </summary>
    public List<string> openPath;
    /// <summary>
    /// 需要被关闭的路径
    /// </summary>
    public List<string> closePath;

    public bool doFade;

    #endregion

    /// <summary>
    /// 移动一格 坐标距离
    /// </summary>
    [HideInInspector]
    public float moveDis;

    /// <summary>
    /// Every cell held by any block. Move edits a copy and replaces this list only when all of the
    /// moving block's new cells pass.
    /// </summary>
    private List<HRDPos> posUsing = new List<HRDPos>();//正在占用的格子
    /// <summary>
    /// maxX and maxY are inclusive bounds, so with the values from Sets, x runs from 0 to 3 and y
    /// from 0 to 4.
    /// </summary>
    private int maxX;
    private int maxY;

    private List<HRDPos> correctPos;//正确点

    /// <summary>
    /// One cell list per block. blocks[i] receives blocksPos[i], so both lists must be in the same
    /// order, with the 2-by-2 block first.
    /// </summary>
    private List<List<HRDPos>> blocksPos;

    private bool finish = false;

    /// <summary>
    /// Set at the end of StartCor. The first OnEnable runs before Start and so skips the reset.
    /// </summary>
    private bool sets = false;


    /// <summary>
    ///  需要被摧毁的道具名字
    /// </summary>
    public List<string> destoryToolNames;

    private void Awake()
    {
        Sets();
    }

    private void OnEnable() 
    {
        if (!sets)
        { return; }
        StartCoroutine(EnableCor());

    }

    private System.Collections.IEnumerator EnableCor()
    {
        while (transform.localScale != Vector3.one)
        {
            yield return null;
        }

        Sets();
        posUsing = new List<HRDPos>();

        for (int i = 0; i < blocks.Count; i++)
        {
            blocks[i].GetComponent<HRDClick>().ReturnToBegin();
            posUsing.AddRange(blocksPos[i]);
        }
    }


    private void Start()
    {
        StartCoroutine(StartCor());
    }

    private System.Collections.IEnumerator StartCor()
    {
       

        while (transform.localScale != Vector3.one)
        {
            yield return null;
        }
        Debug.Log("Scale one");

        // Read only after the wait above, so the world-space gap between dis1 and dis2 is taken at
        // unit scale. It is the distance a block travels per cell.
        moveDis = Mathf.Abs(dis1.position.x - dis2.position.x);

        for (int i = 0; i < blocks.Count; i++)
        {
            
            HRDClick click = blocks[i].AddComponent<HRDClick>();
            
            click.Sets(this, blocksPos[i]);
            click.SetBeginPos();
            posUsing.AddRange(blocksPos[i]);
        }

        sets = true;
    }




    /// <summary>
    /// 整体物体 移动一格
    /// </summary>
    /// <param name="tar">目标物体</param>
    /// <param name="x_">X是否移动一格 -1 0 1</param>
    /// <param name="y_">Y是否移动一格 -1 0 1 </param>
    public void Move(HRDClick tar, int x_, int y_)
    {
        if (finish == true){return ;}
        //检查移动之后的点 是否存在 或者 是否有其他物体
        List<HRDPos> tempAll = new List<HRDPos>();
        tempAll.AddRange(posUsing);
        List<HRDPos> temp = new List<HRDPos>();
        //先把原本对象的占用者去除
        foreach (HRDPos pos in tar.posUsing)
        {
            tempAll.Remove(pos);
        }

        foreach (HRDPos pos in tar.posUsing)
        {
            // Grid y grows downward while world y grows upward, so y is subtracted here and added
            // in the tween. For example, y_ = -1 takes (1,3) to (1,4) and moves the object down by
            // moveDis.
            HRDPos newPos = new HRDPos(pos.x + x_, pos.y - y_);
            Debug.Log(newPos.x + "_" + newPos.y);
          
            // Accepted cells join tempAll, and HRDPos compares by field values. An occupied or
            // out-of-range cell anywhere in the block therefore aborts the whole move, leaving
            // posUsing and tar.posUsing untouched.
            if (tempAll.Contains(newPos) == false && newPos.x <= maxX && newPos.y <= maxY && newPos.x >= 0 && newPos.y >= 0)
            {
                tempAll.Add(newPos);
                temp.Add(newPos);
            }
            else
            {
                return;
            }
            
        }

        // Occupancy is committed before the 0.1 second tween starts, so a move issued during the
        // tween is checked against the new cells. CheckIfCorrect runs from the tween's OnKill.
        posUsing = tempAll;
        tar.posUsing = temp;

        //都不重复 则成功移动
        tar.transform.DOMove(new Vector3(tar.transform.position.x + x_ * moveDis , tar.transform.position.y + y_ * moveDis , tar.transform.position.z), 0.1f).OnKill(CheckIfCorrect);
    }

    /// <summary>
    /// 主体物体 是否移动到正确位置
    /// </summary>
    private void CheckIfCorrect()
    {
        // All of the main block's current cells must be in correctPos. For the 2-by-2 block, that
        // means covering (1,3), (2,3), (1,4) and (2,4).
        List<HRDPos> importantPos = important.GetComponent<HRDClick>().posUsing;

        foreach (HRDPos pos in importantPos)
        {
            if (correctPos.Contains(pos) == false)
            {
                return;
            }
        }
        Debug.Log("correct");

        finish = true;
        ShowAndHide.ShowHide(sceneName, closePath, openPath, opens, closes, doFade,doScale,destoryToolNames);
       
    }

    /// <summary>
    /// 读取 赫容道数据  物体占位数据 成功判定数据
    /// </summary>
    private void Sets()
    {
        blocksPos = new List<List<HRDPos>>();
            
        correctPos = new List<HRDPos>()
        {
            new HRDPos(1,3),
            new HRDPos(1,4),
            new HRDPos(2,3),
            new HRDPos(2,4),
        };
     
        maxX = 3;
        maxY = 4;

        //主要物体
        blocksPos.Add(new List<HRDPos>()
        {
            new HRDPos(1,0),
            new HRDPos(2,0),
            new HRDPos(1,1),
            new HRDPos(2,1),
        }
        );

        blocksPos.Add(new List<HRDPos>()
        {
            new HRDPos(0,1),
            new HRDPos(0,2),
        }
        );
        blocksPos.Add(new List<HRDPos>()
        {
            new HRDPos(3,1),
            new HRDPos(3,2),
        }
        );


        blocksPos.Add(new List<HRDPos>()
        {
            new HRDPos(1,3),
            new HRDPos(2,3),
        }
        );
        blocksPos.Add(new List<HRDPos>()
        {
            new HRDPos(0,3),
            new HRDPos(0,4),
        }
        );
        blocksPos.Add(new List<HRDPos>()
        {
            new HRDPos(3,3),
            new HRDPos(3,4),
        }
        );

        blocksPos.Add(new List<HRDPos>()
        {
            new HRDPos(1,2),
        }
        );

        blocksPos.Add(new List<HRDPos>()
        {
            new HRDPos(2,2),
        }
        );

        blocksPos.Add(new List<HRDPos>()
        {
            new HRDPos(3,0),
        }
        );

        blocksPos.Add(new List<HRDPos>()
        {
            new HRDPos(0,0),
        }
        );
    }
}

[System.Serializable]
/// <summary>
/// 赫容道的坐标 数据表示
/// </summary>
public struct HRDPos
{
    public int x;
    public int y;

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="_x"></param>
    /// <param name="_y"></param>
    public HRDPos(int _x, int _y)
    {
        x = _x;
        y = _y;
    }
}
