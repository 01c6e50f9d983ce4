/*
 * Picks up an inventory item in a point-and-click UI, either on click or after a timer when
 * autoPickupTime is zero or more. PickupDo checks the step and current-tool preconditions, hides
 * or destroys linked scene objects, records each change through GameSave, and then tweens the
 * item's image to the origin and on to an empty slot from Tools. When that tween chain ends,
 * AfterDeal registers the item with Tools, saves the tools, applies the path-based opens and
 * closes, and destroys the flying transform and this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class PickUpTool : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// toolInScenePath is resolved under PanelManager.mainRoot; an empty string skips that step.
    /// </summary>
    public string toolInScenePath = string.Empty, readName = string.Empty,combineName=string.Empty;
    /// <summary>
    /// A negative value means the item is picked up by click; zero or more means it is picked up
    /// automatically after that many seconds and clicks are ignored.
    /// </summary>
    public float autoPickupTime = -1;
    public int useTimes = 1;
    public string usingName = string.Empty, spriteName = string.Empty;
    public List<string> step_Need;
    public string step_Add = string.Empty;
    public ToolType type;
    public List<GameObject> close;
    public List<GameObject> open;
    /// <summary>
    /// destroy chooses between destroying and deactivating for toolInScenePath, close and
    /// closeLoadPath; save records this object's own path as deleted.
    /// </summary>
    public bool save = true,destroy=true;

    public string removePlayerPrefs=string.Empty;
    public string dealSceneName;
    public List<string> closeLoadPath;
    public List<string> openLoadPath;
    public List<string> destoryToolNames;
    public Sprite pickSpirte;
    public bool closeUsing;

    /// <summary>
    /// These paths are found under PanelManager.panel and saved exactly as written, with no
    /// "Mains/" prefix.
    /// </summary>
    public List<string> otherPathClose, otherPathOpen;

    void Start()
    {
        if (autoPickupTime >= 0)
        {
            // Turning raycasts off lets clicks pass through to objects below while the timer runs.
            GetComponent<Image>().raycastTarget = false ;
            if (transform.childCount > 0)
                transform.GetChild(0).GetComponent<Image>().raycastTarget = false;
            Invoke("PickupDo", autoPickupTime);
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (autoPickupTime < 0)
        {
            PickupDo();

        }
    }

    /// <summary>
    /// finish is set once a pickup commits, but it is only checked when step_Need is non-empty.
    /// </summary>
    bool finish;
    [HideInInspector]
    public Transform moveTr;


    public void PickupDo()
    {
        // Every early return comes before any side effect, so a failed check leaves the scene and
        // the save untouched.
        if (step_Need != null && step_Need.Count > 0)
        {
            if (!Steps.CheckStep(step_Need)||finish)
                return;
        }
        if (usingName != string.Empty && Tools.GetUsingName() != usingName)
            return;
        //================从场景中隐藏查找====================
        if (toolInScenePath != string.Empty)
        {
            Transform tr = PanelManager.mainRoot.Find(toolInScenePath);
            if (tr != null)
            {
                if (destroy)
                {
                    MonoBehaviour.Destroy(tr.gameObject);
                    // Unity defers Destroy to the end of the frame, so GetEntirePath still sees
                    // the live transform here.
                    GameSave.instance.SaveDeletePath(GameSave.GetEntirePath(tr));
                }
                else
                {
                    tr.gameObject.SetActive(false);
                    // The deactivation path is built by prefixing "Mains/" rather than by
                    // GetEntirePath.
                    GameSave.instance.SaveSetFalse("Mains/" + toolInScenePath);
                }
            }
        }
        if (save)
            GameSave.instance.SaveDeletePath(GameSave.GetEntirePath(transform));
        if (removePlayerPrefs != string.Empty)
            PlayerPrefs.DeleteKey(removePlayerPrefs);


        finish = true;

        SoundsManager.PlaySound_Pick();
        if(!string.IsNullOrEmpty(step_Add))
        Steps.AddStep(step_Add);
        // CanOpen tools also add their own GameObject name as a step.
        if (type == ToolType.CanOpen)
            Steps.AddStep(name);

        // DOKill(false) stops running tweens on this transform without jumping them to their end
        // values.
        transform.DOKill(false);
        GetComponent<Image>().raycastTarget = false ;
        DestoryTool();

        moveTr = transform;
        // With a child, the root is made transparent and deactivated and the child does the
        // flying; SetParent below moves the child out from under the inactive root so it stays
        // visible.
        if (transform.childCount > 0)
        {
            Image ima = transform.GetComponent<Image>();
            ima.color = new Color(ima.color.r, ima.color.g, ima.color.b, 0);
            moveTr = transform.GetChild(0);
            moveTr.GetComponent<Image>().raycastTarget = false;
            transform.gameObject.SetActive(false);
        }
        

        moveTr.SetParent(PanelManager.panel);
        moveTr.rotation = Quaternion.Euler(Vector3.zero);
        DoMove(moveTr);
    }

    void DoMove(Transform tr)
    {
        if (pickSpirte != null)
        {
            tr.GetComponent<Image>().sprite = pickSpirte;
        }

        // This moves to world x and y of zero and keeps the current z.
        tr.DOMove(new Vector3(0, 0, tr.position.z), .3f);

        // The second stage is chained on OnKill, so it starts when the scale tween finishes or
        // when it is killed early.
        tr.DOScale(1.8f, .2f).OnKill(delegate ()
        {
            // The target slot is read when stage two starts, not when the pickup begins.
            tr.DOMove(Tools.instance.GetEmptyGrid().position, .3f);
            tr.GetComponent<Image>().DOFade(.2f, .3f).SetEase(Ease.Linear);
            // Only the second scale tween's kill calls AfterDeal, so AfterDeal runs once per
            // pickup.
            tr.DOScale(.2f, .3f).SetEase(Ease.Linear).OnKill(delegate ()
            {
                AfterDeal();
            });
        });
        

    }


    void AfterDeal()
    {
        DoCloseOpen();
        //取得路径道具======
        if (!string.IsNullOrEmpty(spriteName))
        {
            // If set, spriteName replaces the sprite key; otherwise the GameObject name serves as
            // both the id and the sprite.
            Tools.InitTool(name, spriteName, type, useTimes, combineName, readName);
        }
        else
        {
            Tools.InitTool(name, name, type, useTimes, combineName, readName);
        }
        GameSave.instance.SaveTools();
        //============================对外部另外的路径操作
        DoPathCloseOpen();
        if (closeUsing)
            PanelManager.UnLoadUsingTools(false);
        
        Destroy(moveTr.gameObject);

        if(otherPathClose!=null&&otherPathClose.Count>0)
        {
            foreach (var item in otherPathClose)
            {
                Transform tr = PanelManager.panel.Find(item);
                if (tr != null)
                {
                    tr.gameObject.SetActive(false);
                }
                // The state is saved even when the path is not found, so it still applies to
                // objects loaded later.
                GameSave.instance.SaveSetFalse(item);
            }
        }
        if (otherPathOpen != null && otherPathOpen.Count > 0)
        {
            foreach (var item in otherPathOpen)
            {
                Transform tr = PanelManager.panel.Find(item);
                if (tr != null)
                {
                    tr.gameObject.SetActive(true);
                }
                GameSave.instance.SaveOpenPath(item);
            }
        }

        if (gameObject != null)
            MonoBehaviour.Destroy(gameObject);
    }

    private void DoPathCloseOpen()//删或非活动 关 开
    {
        // When dealSceneName is set, closeLoadPath and openLoadPath must not be null, because
        // Count is read without a check.
        if (string.IsNullOrEmpty(dealSceneName))
            return;
        if (closeLoadPath.Count > 0)
        {
            foreach (var item in closeLoadPath)
            {
                // For example, dealSceneName "RoomA" and item "Door" find "RoomA/Door" under
                // mainRoot and save "Mains/RoomA/Door".
                Transform tr = PanelManager.mainRoot.Find(dealSceneName + "/" + item);
                if (tr != null)
                {
                    if (destroy)
                        MonoBehaviour.Destroy(tr.gameObject);
                    else
                        tr.gameObject.SetActive(false);
                }
                if (destroy)
                    GameSave.instance.SaveDeletePath("Mains/" + dealSceneName + "/" + item);
                else
                    GameSave.instance.SaveSetFalse("Mains/" + dealSceneName + "/" + item);
            }
        }
        if (openLoadPath.Count > 0)
        {
            foreach (var item in openLoadPath)
            {
                Transform tr = PanelManager.mainRoot.Find(dealSceneName + "/" + item);
                if (tr != null)
                {
                    tr.gameObject.SetActive(true);
                }
                GameSave.instance.SaveOpenPath("Mains/" + dealSceneName + "/" + item);
            }
        }
    }



    private void DoCloseOpen()//删除或非活动
    {
        // open is handled before close, so an object listed in both ends up closed or destroyed.
        if (open != null && open.Count > 0)
        {
            foreach (var item in open)
            {
                if (item != null)
                {
                    item.SetActive(true);
                    GameSave.instance.SaveOpenPath(GameSave.GetEntirePath(item.transform));
                }
            }
        }
        if (close != null && close.Count > 0)
        {
            foreach (var item in close)
            {
                if (item != null)
                {
                    if (destroy)
                    {
                        Destroy(item);
                        // The path is read after Destroy, which works because the destruction is
                        // deferred.
                        GameSave.instance.SaveDeletePath(GameSave.GetEntirePath(item.transform));
                    }
                    else
                    {
                        item.SetActive(false);
                        GameSave.instance.SaveSetFalse(GameSave.GetEntirePath(item.transform));
                    }
                }
            }
        }
    }

    void DestoryTool()
    {
        if (destoryToolNames != null && destoryToolNames.Count > 0)
        {
            foreach (var item in destoryToolNames)
            {
                // Each name is looked up under Tools.ToolRoot, and names that are not found are
                // skipped.
                Transform tr = Tools.ToolRoot.Find(item);
                if (tr != null)
                {
                    tr.GetComponent<ClickOnTools>().DestoryTool();
                }
            }
        }
    }
}
