/*
 * Digit control for a NumKeyDoor: if the door has any keys panels, a click rotates a panel.
 * Otherwise the click advances this Text's digit and has the door re-read the key.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ClickToChangeNum : MonoBehaviour,IPointerClickHandler
{
    NumKeyDoor parent;

    public static void AddClickToChangeNum(GameObject go, NumKeyDoor parent)
    {
        go.AddComponent<ClickToChangeNum>().parent = parent;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (parent.keysPanels != null && parent.keysPanels.Count > 0)
            parent.RotatePanel(gameObject);
        else
        {
            ChangText(transform);
            parent.UpdateNowKey(); //实时刷新
        }
    }

    /// <summary>
    /// Advances one digit with 9 wrapping to 0, so "7" becomes "8". Any other text, including empty
    /// or multi-character text, is left unchanged. It is static and works on any transform that
    /// carries a Text.
    /// </summary>
    public static void ChangText(Transform t)
    {
        Text text = t.GetComponent<Text>();
        switch (text.text)
        {
            case "0":text.text = "1"; break;
            case "1":text.text = "2"; break;
            case "2": text.text = "3"; break;
            case "3": text.text = "4"; break;
            case "4": text.text = "5"; break;
            case "5": text.text = "6"; break;
            case "6": text.text = "7"; break;
            case "7": text.text = "8"; break;
            case "8": text.text = "9"; break;
            case "9": text.text = "0"; break;

        }
    }
}
