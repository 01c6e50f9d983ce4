/*
 * Cycles a Text through the strs list on each click, plays the key sound, then has the NumKeyDoor
 * re-read the key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ClickToChangeText : MonoBehaviour,IPointerClickHandler
{
    NumKeyDoor parent;
    List<string> strs;
    int index;
    public static void AddClickToChangeText(GameObject go, NumKeyDoor parent, List<string> strs)   
    {
        go.AddComponent<ClickToChangeText>().Sets(parent,strs);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundsManager.PlaySound_Key();
        ChangeText();
        parent.UpdateNowKey();
    }

    void Sets(NumKeyDoor parent, List<string> strs)
    {
        this.parent = parent;
        this.strs = strs;
    }

    void ChangeText()
    {
        // The position is looked up from the displayed text each time. With strs "A","B","C"
        // showing "C", the index becomes 3 and wraps to "A". Text not in the list gives -1, so the
        // next value is strs[0].
        index = strs.IndexOf(transform.GetComponent<Text>().text);
        index++;
        if (index >= strs.Count)
            index = 0;
        transform.GetComponent<Text>().text = strs[index];
    }
}
