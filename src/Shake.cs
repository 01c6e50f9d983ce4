/*
 * Starts a looping DOTween scale tween whenever the object is enabled. With both flags it tweens
 * the uniform scale to total, with only shakeX the x scale to XS, and with only shakeY the y scale
 * to YS; with neither flag nothing runs.
 */
using UnityEngine;
using DG.Tweening;

public class Shake : MonoBehaviour
{
    public bool randomDuration = true;
    [Range(1,10)]
    public float YS = 1;
    [Range(1, 10)]
    public float XS = 1;
    [Range(1,10)]
    public float total = 1;

    public float duration;

    /// <summary>
    /// Passed to SetLoops; in DOTween, -1 loops forever.
    /// </summary>
    public int times = -1;

    public bool shakeY;

    public bool shakeX;
    private void OnEnable()
    {
        if (shakeX && shakeY)
        {
            // A random duration falls between 80% and 120% of duration; for example, 1 gives 0.8
            // to 1.2 seconds.
            if (randomDuration)
            {
                transform.DOScale(total, Random.Range(duration * 0.8f, duration * 1.2f)).SetLoops(times);
                return;
            }
            transform.DOScale(total, duration).SetLoops(times);
            return;
        }
        if (shakeX && !shakeY)
        {
            if (randomDuration)
            {
                transform.DOScaleX(XS, Random.Range(duration * 0.8f, duration * 1.2f)).SetLoops(times);
                return;
            }
            transform.DOScaleX(XS, duration).SetLoops(times);
            return;
        }
        if (shakeY && !shakeX)
        {
            if (randomDuration)
            {
                transform.DOScaleY(YS, Random.Range(duration * 0.8f, duration * 1.2f)).SetLoops(times);
                return;
            }
            transform.DOScaleY(YS, duration).SetLoops(times);
            return;
        }
    }
}
