/*
 * Forwards a pointer click on this piece to the AbacusDoor given through SetParent, passing itself
 * so the door can tell which piece was clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Abacus_Child : MonoBehaviour, IPointerClickHandler
{
    public int order;
    AbacusDoor parent;

    public void SetParent(AbacusDoor parent)
    {
        this.parent = parent;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // SetParent must have run before any click.
        parent.ChildrenClick(this);
    }
}
