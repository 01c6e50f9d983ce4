/*
 * Runs the tool bar. Awake sets the static instance and ToolRoot, and the static members let other
 * scripts add tools, read or clear the selected tool in usingTool, and spend uses. Each tool is a
 * slot under ToolRoot whose first child is its icon, and a slot without children counts as empty.
 * UseTool flies the icon to a clicked point, runs a callback and spends one use; ShowToolName and
 * ReadTool show a tool's tip text and its inspection panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class Tools : MonoBehaviour
{
    public static Tools instance;

    public static Transform ToolRoot;

    public static Transform usingTool;

    public Sprite activingIma;
    public Sprite unactivingIma;

    public Transform rightTool;

    public Transform readingGlass;

    private int useTimes;

    public Text toolName;

    /// <summary>
    /// Suffix for the tip keys in ShowToolName; it is set only for Chinese, English and Japanese.
    /// </summary>
    private string language = string.Empty;
#region
    void Awake()
    {
        instance = transform.GetComponent<Tools>();
        ToolRoot = transform.Find("Viewport/Content");
    }

    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.Chinese)
        {
            language = "中国";
        }
        else if (Application.systemLanguage == SystemLanguage.English)
        {
            language = "美国";
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            language = "日本";
        }
    }

    /// <summary>
    /// Puts a ToolPic icon into the slot from GetEmptyGrid, names the slot, loads the icon sprite
    /// from Resources Tools/, and configures the slot's ClickOnTools.
    /// </summary>
    public static void InitTool(string name, string spriteName, ToolType t, int times, string combineName , string readName)
    {
        Transform empty = instance.GetEmptyGrid();
        GameObject go = null;
        if (empty != null)
        {
            go = empty.gameObject;
            GameObject.Instantiate(Resources.Load<GameObject>("Tools/ToolPic"), go.transform);
        }
        else
        {
            go = GameObject.Instantiate(Resources.Load<GameObject>("Tools/Tool"), ToolRoot);
        }


        go.name = name;
        go.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Tools/" + spriteName);
        ClickOnTools tool = go.GetComponent<ClickOnTools>();
        tool.SetUseTimes(times);
        tool.combineName = combineName;
        tool.SetToolType(t);
        tool.readName = readName;
    }


    /// <summary>
    /// Only swaps the sprite; UnUsingTools also hides the reading glass and clears the selection.
    /// </summary>
    public static void UnactiveToolsIma()
    {
        if (usingTool != null)
        {
            usingTool.GetComponent<Image>().sprite = instance.unactivingIma;
        }
    }
    public static string GetUsingName()
    {
        if (usingTool == null)
        {
            return string.Empty;
        }
        return usingTool.name;
    }

    public void UnUsingTools()
    {
        if (usingTool != null)
        {
            usingTool.GetComponent<Image>().sprite = unactivingIma;
            readingGlass.gameObject.SetActive(false);
            usingTool = null;
        }
    }

    public static void DecreaseTool(string _name)
    {
        Transform t = ToolRoot.Find(_name);
        if (t != null)
        {
            t.GetComponent<ClickOnTools>().DecreaseUseTims();
        }
    }
    public void ReadTool()
    {
        if (usingTool == null)
        {
            return;
        }
        PanelManager.UnLoadUsingTools(false);
        PanelManager.GetInstance().usingRoot.gameObject.SetActive(true);

        GameObject usingtool = PanelManager.GetInstance().Load("UsingThings", usingTool.name, PanelManager.GetInstance().usingRoot);
        usingtool.transform.DOKill();
        usingtool.SetActive(true);
        usingtool.transform.localScale = Vector3.zero;
        usingtool.transform.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Returns the first slot with no icon. When every slot is filled, it nudges the bar up 2 units
    /// over 0.08 seconds and appends a new EmptyTool slot.
    /// </summary>
    public Transform GetEmptyGrid()
    {
        for (int i = 0; i < ToolRoot.childCount; i++)
        {
            Transform t = ToolRoot.GetChild(i);
            if (t.childCount == 0)
            {
                return t;
            }
        }
        ToolRoot.DOKill();
        ToolRoot.DOMoveY(ToolRoot.position.y + 2, 0.08f);
        return Instantiate(Resources.Load<GameObject>("Tools/EmptyTool"), ToolRoot).transform;
    }

    /// <summary>
    /// usingTool must be set, because its name is read before any check.
    /// </summary>
    public static void UseTool(Transform clickTr, float stayTime, System.Action ac)
    {
        instance.readingGlass.gameObject.SetActive(false);
        instance.readingGlass.SetParent(instance.transform);
        // The slot is captured so the callbacks act on it even if the selection changes while the
        // icon is away.
        Transform rawParent = usingTool;
        string rawName = rawParent.name;
        if (usingTool.childCount <= 0)
        {
            return;
        }
        Transform tr = usingTool.GetChild(0);
        Transform toolUsing = usingTool;
        tr.SetParent(PanelManager.panel);
        // The icon moves to clickTr over 0.2 seconds. The scale-Z tween that follows serves as a
        // delay of stayTime before ac runs and one use is spent.
        tr.DOMove(clickTr.position, 0.2f).SetEase(Ease.OutQuint).OnKill(() =>
        {
            tr.DOScaleZ(1, stayTime).OnKill(() =>
            {
                if (ac != null)
                {
                    ac.Invoke();
                }
                toolUsing.GetComponent<ClickOnTools>().useTimes--;
                // Below one use, the icon is destroyed and the selection is cleared if it is still
                // this slot. Otherwise the icon returns to the slot centre and the slot gets its
                // name back.
                if (toolUsing.GetComponent<ClickOnTools>().useTimes < 1)
                {
                    Destroy(tr.gameObject);
                    if (usingTool == toolUsing)
                    {
                        UnactiveToolsIma();
                        usingTool = null;
                    }
                }
                else
                {
                    tr.SetParent(rawParent);
                    rawParent.name = rawName;
                    tr.localPosition = Vector3.zero;
                }
            });
        });
        // While the icon is away the slot is named Tool, so a Find by the tool's name misses it.
        rawParent.name = "Tool";
    }

    public void ShowToolName(string _name)
    {
        toolName.DOKill();
        toolName.gameObject.SetActive(true);
        toolName.color = Color.clear;
        if (ReadXml.tipsAll == null)
        {
            return;
        }
        // The key joins GameStart.level, the tool name and the language suffix. The label fades to
        // white over 0.6 seconds, then to 0.8 alpha over 2 seconds, and is then hidden.
        toolName.text = ReadXml.tipsAll[GameStart.level + _name + language];
        toolName.DOColor(Color.white, 0.6f).OnKill(()=> {
            toolName.DOFade(0.8f, 2).OnKill(()=> { toolName.gameObject.SetActive(false);});
        });
    }
    #endregion
}
