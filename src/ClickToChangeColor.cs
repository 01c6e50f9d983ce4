/*
 * Cycles an Image through the colors array on each click and asks its ColorKeyDoor to check the
 * combination. AddClickToColor attaches it with its palette. x starts at 0, but the color is only
 * applied on click, so the first click shows colors[1], or colors[0] for a one-colour array.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickToChangeColor : MonoBehaviour, IPointerClickHandler {
    private ColorKeyDoor parent;
    private Color[] colors;
    [HideInInspector]
    public int x = 0;

    public void OnPointerClick(PointerEventData eventData)
    {
        x++;
        if (x >= colors.Length)
        {
            x = 0;
        }
        GetComponent<Image>().color = colors[x];
        parent.OpenDoor();
    }

    public void Sets(ColorKeyDoor parent,Color[] colors)
    {
        this.parent = parent;
        this.colors = colors;
    }

    public static void AddClickToColor(GameObject go,ColorKeyDoor parent,Color[] colors)
    {
        go.AddComponent<ClickToChangeColor>().Sets(parent,colors);
    }
}
