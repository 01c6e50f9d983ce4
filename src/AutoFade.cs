/*
 * Loops a graphic's alpha between startColor's alpha and full opacity, and optionally its Y scale
 * by ScaleY and back, in an endless yo-yo; a non-positive time disables both.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AutoFade : MonoBehaviour
{
    public Color startColor;
    public float ScaleY = .1f;
    public float time = 0.1f;

    void Start()
    {
        if (time <= 0)
            return;
        MaskableGraphic image = GetComponent<MaskableGraphic>();
        image.DOKill();
        image.color = startColor;
        image.DOFade(1, time).SetLoops(-1, LoopType.Yoyo);
        if (ScaleY != 0)
        {
            transform.DOScaleY(transform.localScale.y + ScaleY, time).SetLoops(-1, LoopType.Yoyo);
        }
    }
}
