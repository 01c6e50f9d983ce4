/*
 * Marks the meat as cooked in the save, in both the drawer and the W3 day scene. This happens when
 * it is clicked while holding the tool named 冻肉 and `step` is recorded. With `startCheck`, the
 * same update runs on Start. Only save entries are written; the live objects are not changed here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CookMeat : MonoBehaviour, IPointerClickHandler
{
    public string step;
    public bool startCheck;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (Tools.GetUsingName() == "冻肉" && Steps.CheckStep(step))
        {
            GameSave.instance.SaveOpenPath("Secondary/W3Drawer/熟肉");
            GameSave.instance.SaveDeletePath("Secondary/W3Drawer/Meat");
            GameSave.instance.SaveOpenPath("Mains/W3D/Meat2");
            GameSave.instance.SaveDeletePath("Mains/W3D/Meat");
        }
    }

    /// <summary>
    /// Lets a placed instance apply the cooked state on load without a click, once `step` is
    /// already recorded.
    /// </summary>
    private void Start()
    {
        if (startCheck && Steps.CheckStep(step))
        {
            GameSave.instance.SaveOpenPath("Secondary/W3Drawer/熟肉");
            GameSave.instance.SaveDeletePath("Secondary/W3Drawer/Meat");
            GameSave.instance.SaveOpenPath("Mains/W3D/Meat2");
            GameSave.instance.SaveDeletePath("Mains/W3D/Meat");
        }
    }
}
