/*
 * Wiggles the object around z with a 0.2 s DOTween rotation by rotateAngle, yoyoed four times,
 * then optionally destroys it; onEnable chooses whether this runs once from Start or on every
 * enable.
 */
using UnityEngine;
using DG.Tweening;

public class Rotate_OnceEnable : MonoBehaviour {
    public bool onEnable;
    public float rotateAngle = 30;
    public bool destory;
    // Use this for initialization
    void Start()
    {
        if (!onEnable)
        {
            // Four yoyo loops go out, back, out and back, so the object ends at its starting angle
            // after 0.8 s; from 10° with 30 it swings to 40° and back twice.
            transform.DORotate(new Vector3(0, 0, transform.rotation.eulerAngles.z + rotateAngle), 0.2f )
                .SetLoops(4, LoopType.Yoyo)
                .OnComplete(()=>{
                    if (destory)
                        Destroy(gameObject);
                });
        }
    }
    /// <summary>
    /// OnEnable runs before Start on the first enable and again on each later enable.
    /// </summary>
    void OnEnable()
    {
        if (onEnable)
        {
            transform.DORotate(new Vector3(0, 0, transform.rotation.eulerAngles.z + rotateAngle), 0.2f)
                .SetLoops(4, LoopType.Yoyo)
                .OnComplete(() =>
                {
                    if (destory)
                        Destroy(gameObject);
                });
        }
    }
}
