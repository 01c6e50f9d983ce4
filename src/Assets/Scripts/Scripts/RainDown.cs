/*
 * Moves this object to the y of `tr` in one second at constant speed. Infinite restart loops make
 * it jump back and repeat endlessly.
 */
using DG.Tweening;
using UnityEngine;

public class RainDown : MonoBehaviour
{
    public Transform tr;

    private void Start()
    {
        transform.DOMoveY(tr.position.y, 1f).SetLoops(-1).SetEase(Ease.Linear);
    }
}
