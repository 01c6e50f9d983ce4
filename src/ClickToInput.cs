/*
 * Input key of an InputDoor: a click flashes the image to choosingC and sends representKey to the
 * door. When repeats are allowed, the door clears button colors after the flash and this key goes
 * back to nomalC. Otherwise the key stops receiving raycasts and ends white, so it can be pressed
 * only once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ClickToInput : MonoBehaviour,IPointerClickHandler
{
    private InputDoor parent;
    private string representKey;

    private Color nomalC, choosingC;

    public void OnPointerClick(PointerEventData eventData)
    {
        // In collider mode pointer clicks are ignored; Unity's OnMouseDown, raised for presses on
        // a collider, sends the key instead.
        if (parent.useCollider)
            return;

        if (!parent.canRepeat)
        {
            GetComponent<Image>().raycastTarget = false; 
        }
        GetComponent<Image>().DOColor(choosingC, 0.1f).OnComplete(() =>
        {
            if (parent.canRepeat)
            {
                parent.ClearButtonColor();
                GetComponent<Image>().color = nomalC;
            }
            else
            {
                GetComponent<Image>().color = Color.white;
                
            }
        });
        // The key is sent at once, before the 0.1 second flash finishes.
        parent.InputAKey(representKey);
    }

    public void Sets(InputDoor parent, string representKey,Color nomalC,Color choosingC)
    {
        this.parent = parent;
        this.representKey = representKey;
        this.nomalC = nomalC;
        this.choosingC = choosingC;
    }

    public static void AddClickToInput(InputDoor parent,string representKey,GameObject go,Color nomalC,Color choosingC)
    {
        go.AddComponent<ClickToInput>().Sets(parent,representKey,nomalC,choosingC);
    }

    void OnMouseDown()
    {
        GetComponent<Image>().DOColor(choosingC, 0.1f).OnComplete(() => GetComponent<Image>().color = nomalC);
        parent.InputAKey(representKey);
    }
}
