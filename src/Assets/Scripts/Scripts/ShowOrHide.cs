/*
 * Toggles `tar` on each click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShowOrHide : MonoBehaviour, IPointerClickHandler
{
    public GameObject tar;
    public void OnPointerClick(PointerEventData eventData)
    {
        // Uses activeInHierarchy, so a target hidden only because a parent is inactive counts as
        // hidden and gets activated.
        if (tar.activeInHierarchy)
        {
            tar.SetActive(false);
        }
        else
        {
            tar.SetActive(true);
        }
    }
}
