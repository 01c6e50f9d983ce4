/*
 * Puzzle where each clicked piece steps through a fixed list of slot positions, and the door opens
 * once every piece sits in its required slot. Start attaches an Abacus_Child to each piece and
 * lines it up with the first slot. Each child click comes back to ChildrenClick, which advances
 * and tweens that child, then checks the required steps and all orders before finishing through
 * ShowAndHide.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class AbacusDoor : MonoBehaviour
{
    public List<GameObject> moveTars;
    public List<Transform> trs;
    public bool _moveX;
    public string correctOrder;
    public List<string> stepNeed;
    public string stepAdd;
    public string sceneName;
    public List<string> openPaths;
    public List<string> closePaths;

    public List<GameObject> openTars;
    public List<GameObject> closeTars;
    public bool doFade;
    public bool doScale;
    public List<string> destoryToolNames;

    private bool _finish;
    void Start()
    {
        // Only the coordinate on the moving axis is aligned to the first slot; the other axis
        // keeps each piece's own placement.
        float _xpos = trs[0].position.x;
        float _ypos = trs[0].position.y;
        for (int i = 0; i < moveTars.Count; i++)
        {
            GameObject _child = moveTars[i];

            _child.AddComponent<Abacus_Child>().SetParent(this);

            if (_moveX)
                _child.transform.position = new Vector3(_xpos, _child.transform.position.y, _child.transform.position.z);
            else
                _child.transform.position = new Vector3(_child.transform.position.x, _ypos, _child.transform.position.z);
        }
    }

    public void ChildrenClick(Abacus_Child ac)
    {
        if (_finish)
            return;
        // The order wraps around: with three slots it goes 0, 1, 2, 0.
        ac.order = ac.order >= trs.Count - 1 ? 0 : ac.order + 1;
        if (_moveX)
            ac.transform.DOMoveX(trs[ac.order].position.x, .1f);
        else
            ac.transform.DOMoveY(trs[ac.order].position.y, .1f);
        // The piece still moves when the steps are missing; only the solution check is skipped.
        if (!Steps.CheckStep(stepNeed))
            return;
        for (int i = 0; i < moveTars.Count; i++)
        {
            // correctOrder holds one digit per piece in moveTars order, so pieces at orders 2, 0,
            // 1 match "201"; it must be at least moveTars.Count long or Substring throws.
            if (moveTars[i].GetComponent<Abacus_Child>().order.ToString() != correctOrder.Substring(i, 1))
              return;
        }
        // Set before the reveal so that all later clicks return at once.
        _finish = true;
        if (!string.IsNullOrEmpty(stepAdd))
            Steps.AddStep(stepAdd);
        ShowAndHide.ShowHide(sceneName, closePaths, openPaths, openTars, closeTars, doFade, doScale, destoryToolNames);
    }

    private bool IsEqual(float a, float b)
    {
        return a - b < 0.1f;
    }
}
