/*
 * Plays a card-flip on a single click: this object's X scale tweens to zero, then `changeObj`
 * appears and tweens back open. Afterwards this object is destroyed, or reset and hidden.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class RollBack : MonoBehaviour, IPointerClickHandler
{
    public GameObject changeObj;
    public GameObject open;
    public GameObject close;
    public bool destoryRaw = true;
    bool finish;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (finish)
            return;
        // This is set before the tween, so clicks during the flip are ignored. It is never
        // cleared, so a hidden, reused object stays inert.
        finish = true;
        transform.DOScaleX(0, .4f).OnComplete(() =>
        {
            open.SetActive(true);
            Destroy(close);
            changeObj.SetActive(true);
            // `changeObj` starts collapsed on X so the second tween opens it from zero.
            changeObj.transform.localScale = new Vector3(0, changeObj.transform.localScale.y, 1);
            changeObj.transform.DOScaleX(1, .4f).OnComplete(() =>
            {
                if (destoryRaw)
                {
                    Destroy(gameObject);
                }
                else
                {
                    transform.localScale = Vector3.one;
                    gameObject.SetActive(false);
                }
            });
        });
    }
}
