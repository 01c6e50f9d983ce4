/*
 * Handles clicks on an inventory slot. A click toggles whether this slot is the shared
 * Tools.usingTool and swaps its highlight sprite. Depending on ToolType it then opens a pop-in
 * panel under PanelManager's usingRoot, attaches the shared reading glass, or only plays a sound.
 * The slot's first child is the held item, and a slot with no children only clears the selection.
 * DecreaseUseTims counts uses down, calls DestoryTool when none are left, and then has GameSave
 * store the tools.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ClickOnTools : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Name of a UsingThings panel prefab shared by combined tools. When it is empty, the tool
    /// opens a panel named after this object instead.
    /// </summary>
    public string combineName = string.Empty;
    public string readName = string.Empty;
    public int useTimes = 1;//道具使用次数，1次/永久

    /// <summary>
    /// Set when this slot opened the combined panel, and only then does a later click reload that
    /// panel. Nothing in this class clears it.
    /// </summary>
    bool _combineMain;
    public ToolType _type;

    public void OnPointerClick(PointerEventData eventData)
    {
        //没有道具,强行点击
        if (transform.childCount == 0)
        {
            Tools.UnactiveToolsIma();
            Tools.usingTool = null;
            Tools.instance.readingGlass.gameObject.SetActive(false);
            return;
        }

        Tools.UnactiveToolsIma();//关闭所有激活的道具
        // Clicking the slot that is already selected clears the selection, and any other click
        // makes this slot the one in use. Every check below compares against this new value.
        Tools.usingTool = Tools.usingTool == transform ? null : transform;
        if (Tools.usingTool == transform)
        {
            transform.GetComponent<Image>().sprite = Tools.instance.activingIma;
        }
        else
        {
            transform.GetComponent<Image>().sprite = Tools.instance.unactivingIma;
        }

        //大道具
        if (_type == ToolType.CanOpen)
        {
            
            // Runs before any other check, so whatever is loaded under usingRoot is unloaded
            // first. This is the only call that passes true.
            PanelManager.UnLoadUsingTools(true);
            GameObject child = null;
            // True when the combined panel is not under usingRoot yet, for example when the first
            // of two tools sharing combineName is clicked.
            bool lastOpen = PanelManager.GetInstance().usingRoot.Find(combineName) == null;
            //打开窗口
            if (combineName == string.Empty || lastOpen)
            {
                //打开当前道具
                if (Tools.usingTool == transform)
                {
                    if (combineName != string.Empty && lastOpen)//打开主工具
                    {
                        _combineMain = true;
                        child = PanelManager.GetInstance().Load("UsingThings", combineName, PanelManager.GetInstance().usingRoot);
                    }
                    else//打开预制体工具
                    {
                        // A tool without its own prefab falls back to the generic Papers panel,
                        // which shows the sprite at Tools/<name>.
                        if (Resources.Load("UsingThings/" + name) == null)
                        {
                            child = PanelManager.GetInstance().Load("UsingThings", "Papers", PanelManager.GetInstance().usingRoot);
                            child.GetComponent<Image>().sprite = Resources.Load<Sprite>("Tools/" + name);
                        }
                        else child = PanelManager.GetInstance().Load("UsingThings", name, PanelManager.GetInstance().usingRoot);
                    }
                    //打开关闭窗口
                    child.transform.DOKill();//移除之前的特效
                    PanelManager.GetInstance().usingRoot.gameObject.SetActive(true);
                    child.gameObject.SetActive(true);
                    // The panel starts at zero scale and grows to full size over 0.6 s with an
                    // OutSine ease.
                    child.transform.localScale = Vector3.zero;
                    child.transform.DOScale(Vector3.one, .6f).SetEase(Ease.OutSine);
                }
                //关闭主窗口
                else PanelManager.UnLoadUsingTools(false);

                SoundsManager.PlaySound_OpenTool();
            }
            //打开合并后的窗口
            else if (_combineMain)
            {
                PanelManager.UnLoadUsingTools(false);
                //打开当前道具
                if (Tools.usingTool == transform)
                {
                    child = PanelManager.GetInstance().Load("UsingThings", combineName, PanelManager.GetInstance().usingRoot);
                PanelManager.GetInstance().usingRoot.gameObject.SetActive(true);
                child.gameObject.SetActive(true);
                child.transform.localScale = Vector3.zero;
                child.transform.DOKill();//移除之前的特效
                child.transform.DOScale(Vector3.one, .6f).SetEase(Ease.OutSine);
                }
            }
        }
        //小道具
        else
        {
            // Tools that are not CanOpen only play the use sound here, and the type checks below
            // handle the rest.
            SoundsManager.PlaySound_UseTool();
        }


        //打开放大镜
        if (_type == ToolType.CanRead && Tools.usingTool == transform)
        {
            Tools.instance.readingGlass.gameObject.SetActive(true);
            Tools.instance.readingGlass.position = transform.position;
            // Parenting the glass to the slot makes it follow the slot. DestoryTool moves it back
            // before the item is removed.
            Tools.instance.readingGlass.SetParent(transform);
        }
        else if ((_type == ToolType.CanRead || _type == ToolType.Normal) && Tools.usingTool != transform)
        {
            PanelManager.UnLoadUsingTools(false);
        }
        else Tools.instance.readingGlass.gameObject.SetActive(false);

        //开启道具名
        if (Tools.usingTool == transform)
        {
            Tools.instance.ShowToolName(name);
        }
    }

    /// <summary>
    /// 减少使用次数
    /// </summary>
    public void DecreaseUseTims()
    {
        // For example, useTimes 1 becomes 0, which is below 1, so the item is destroyed. The
        // selection is cleared either way.
        useTimes --;

        Tools.UnactiveToolsIma();
        Tools.usingTool = null;

        if (useTimes < 1)
        {
            DestoryTool();
        }
        // Saves on every call, whether or not the item was removed.
        GameSave.instance.SaveTools();
    }

    public void SetUseTimes(int times)
    {
        useTimes = times;
    }

    public void SetToolType(ToolType t)
    {
        _type = t;
    }

    public ToolType GetToolType()
    {
        return _type;
    }

    /// <summary>
    /// 销毁，根据子物体数量执行不同的操作
    /// </summary>
    public void DestoryTool()
    {
        //关闭放大镜
        if (_type == ToolType.CanRead)
            Tools.instance.readingGlass.SetParent(Tools.instance.transform);

        //销毁子物体
        if(transform.GetSiblingIndex() < 5)
        {
            name = "Tool";
            if (transform.childCount > 0)
                Object.Destroy(transform.GetChild(0).gameObject);
        }
        else
        {
            Object.Destroy(gameObject);//销毁自己
        }
    }
}
