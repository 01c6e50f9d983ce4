/*
 * Forwards a pointer click on a target to its ClickByOrder owner, with the index assigned by Set
 * and this transform.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickByOrder_Click : MonoBehaviour, IPointerClickHandler {
    public ClickByOrder p;
    public int index;
    public void OnPointerClick(PointerEventData eventData)
    {
        p.Click(index,this.transform);
    }

    public void Set(ClickByOrder p, int i)
    {
        this.p = p;
        index = i;
    }
}
