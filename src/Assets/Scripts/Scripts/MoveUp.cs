/*
 * When clicked, slides this object down one unit over 0.4 s after a 0.4 s wait.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveUp : MonoBehaviour,IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        StartCoroutine(Wait.ForSeconds(0.4f, () =>
        {
            transform.DOMoveY(transform.position.y - 1, 0.4f);
        }));
    }
}
