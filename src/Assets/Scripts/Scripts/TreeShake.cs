/*
 * A tree that animates a shake through its sprite frames when clicked, unless the held tool is 木材.
 * Clicking during a shake restarts it faster and may drop the apple, then the gem, each only once.
 * The running shake coroutine is held in a static field, so all instances share it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TreeShake : MonoBehaviour, IPointerClickHandler
{
    private static Coroutine shakingIe;
    public Transform apple;
    public Transform gem;
    public Transform pos;
    public Sprite[] sps;
    private Image ima;
    private bool droping;

    private void Start()
    {
        ima = GetComponent<Image>();
    }

    private IEnumerator ShakeTree(float time)
    {
        // Needs at least six sprites. It steps frames 5 to 1 twice and rests on frame 0, which is
        // 10 waits (1.0 s at 0.1 s, 0.6 s at 0.06 s).
        ima.sprite = sps[5];
        yield return new WaitForSeconds(time);
        ima.sprite = sps[4];
        yield return new WaitForSeconds(time);
        ima.sprite = sps[3];
        yield return new WaitForSeconds(time);
        ima.sprite = sps[2];
        yield return new WaitForSeconds(time);
        ima.sprite = sps[1];
        yield return new WaitForSeconds(time);

        ima.sprite = sps[5];
        yield return new WaitForSeconds(time);
        ima.sprite = sps[4];
        yield return new WaitForSeconds(time);
        ima.sprite = sps[3];
        yield return new WaitForSeconds(time);
        ima.sprite = sps[2];
        yield return new WaitForSeconds(time);
        ima.sprite = sps[1];
        yield return new WaitForSeconds(time);

        ima.sprite = sps[0];
        shakingIe = null;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Tools.GetUsingName() == "木材") return;
        // The first click only starts a shake. A click during a shake restarts it at 0.06 s per
        // frame and then rolls for a drop.
        if (shakingIe == null)
        {
            shakingIe = StartCoroutine(ShakeTree(0.1f));
            return;
        }

        StopCoroutine(shakingIe);
        shakingIe = StartCoroutine(ShakeTree(0.06f));

        // Range(0, 10) gives an integer from 0 to 9, so 8 of 10 rolls return and a drop is
        // attempted 20% of the time.
        if (Random.Range(0, 10) < 8) return;
        if (!Drop(apple))
            Drop(gem);
    }

    private bool Drop(Transform t)
    {
        if (t == null || droping) return false;
        t.gameObject.SetActive(true);
        droping = true;
        // Six incremental half-turns of 0.2 s spin the item 1080 degrees over the same 1.2 s as
        // the fall.
        t.DORotate(new Vector3(0, 0, -180), 0.2f).SetLoops(6, LoopType.Incremental);
        t.DOMoveY(pos.position.y, 1.2f).SetEase(Ease.InQuad);
        t.DOMoveX(pos.position.x, 1.2f).SetEase(Ease.InQuad)
            .OnKill(() =>
            {
                droping = false;
            });
        // Clearing the field makes later Drop calls for this item return false, so the gem is
        // tried next.
        if (t == apple) apple = null;
        else if (t == gem) gem = null;

        return true;
    }
}
