/*
 * Forwards a click on a stack piece to its StackRotateDoor's FathersRotateChildren with this
 * transform; SetDoor must run before the first click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickToRotate_Stack :MonoBehaviour,IPointerClickHandler
{
    StackRotateDoor door;

    public void OnPointerClick(PointerEventData eventData)
    {
        door.FathersRotateChildren(transform);
    }

    public void SetDoor(StackRotateDoor door)
    {
        this.door = door;
    }
}
