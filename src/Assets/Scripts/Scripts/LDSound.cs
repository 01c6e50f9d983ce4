/*
 * Plays the assigned clip through SoundsManager on every click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LDSound : MonoBehaviour,IPointerClickHandler
{
    public AudioClip ld;
    public void OnPointerClick(PointerEventData eventData)
    {
        SoundsManager.PlayAClicp(ld);
    }
}
