/*
 * Starts chained DOTween animations: ldk tilts, then swings endlessly and launches ldd's swing and
 * slide; this object grows to full size, with ld played at once and dog after the growth.
 */
using DG.Tweening;
using UnityEngine;

public class LDDRotate : MonoBehaviour
{

    public AudioClip ld;
    public AudioClip dog;
    public Transform ldk;
    public Transform ldd;
    public Transform d;
    private float distance;

    private void Start()
    {
        // With ldd at x 0 and d at x 2, ldd slides to -2, then loops between -2 and 2.
        distance = d.position.x-ldd.position.x;
        ldk.DORotate(new Vector3(0, 0, -10), 0.3f).OnKill(() =>
        {
            ldk.DORotate(new Vector3(0, 0, 10), 0.6f).SetEase(Ease.InOutQuad)
                .SetLoops(-1, LoopType.Yoyo);
            ldd.DORotate(new Vector3(0, 0, -15), 0.3f).OnKill(() =>
            {
                ldd.DORotate(new Vector3(0, 0, 15), 0.6f).SetEase(Ease.InOutQuad)
                    .SetLoops(-1, LoopType.Yoyo);
            });
            ldd.DOMoveX(ldd.position.x - distance, 0.6f).OnKill(() =>
            {
                ldd.DOMoveX(ldd.position.x + 2 * distance, 0.6f).SetEase(Ease.InOutQuad)
                    .SetLoops(-1, LoopType.Yoyo);
            });
        
        });
        transform.DOScale(Vector3.one, 1).OnKill(() => { SoundsManager.PlayAClicp(dog); });
        SoundsManager.PlayAClicp(ld);
    }
}
