/*
 * Click handlers attached at runtime by BridgeOpen. BridgeT changes a digit text. BridgeRotate
 * turns the piece 45 degrees per click. Both report back so the combination is rechecked.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BridgeT : MonoBehaviour, IPointerClickHandler
{
    public BridgeOpen b;

    public void OnPointerClick(PointerEventData eventData)
    {
        ClickToChangeNum.ChangText(transform);
        b.CheckKeyCorrect();
    }
}

public class BridgeRotate : MonoBehaviour, IPointerClickHandler
{
    public BridgeOpen b;
    private bool rotating;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Ignores clicks while a turn is in progress, so the angle always moves in whole 45 degree
        // steps.
        if (rotating) return;
        rotating = true;
        var z = transform.eulerAngles.z - 45;
        transform.DORotate(new Vector3(0, 0, z), 0.2f)
            .OnKill(() =>
            {
                b.CheckKeyCorrect();
                rotating = false;
            });


    }
}
