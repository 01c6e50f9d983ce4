/*
 * Pulses the object's X or Y scale endlessly between its current value and scaleValue, taking
 * scaleTime each way; only the axis chosen by scaleY animates.
 */
using UnityEngine;

using DG.Tweening;

public class AutoScale : MonoBehaviour
{
    public bool scaleY;
    public Ease scaleEase;
    public float scaleValue = 1.2f;
    public float scaleTime = 0.2f;
    // Use this for initialization
    void Start()
    {
        if (scaleY)
            transform.DOScaleY(scaleValue, scaleTime).SetLoops(-1, LoopType.Yoyo);
        else
            transform.DOScaleX(scaleValue, scaleTime).SetLoops(-1, LoopType.Yoyo);
    }
}
