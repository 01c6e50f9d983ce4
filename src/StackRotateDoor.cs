/*
 * Drives a puzzle in which clicking a pivot rotates it together with the nearby pieces, then opens
 * the door once every piece reports a correct placement. Start measures the reference radius from
 * disA and disB and attaches a ClickToRotate_Stack to each pivot that points back here. After a
 * successful open, ShowAndHide runs once and later clicks are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[System.Serializable]
public class StackRotateDoor : MonoBehaviour
{
    public List<Transform> gos;
    public List<Transform> fathers;

    public float rotateAngle;
    public Transform disA;
    public Transform disB;

    private float _maxDistance;

    public List<GameObject> openTars;
    public List<GameObject> closeTars;

    public string sceneName;

    public List<string> path_Close;
    public List<string> path_Open;

    public List<string> destoryToolNames;

    private bool _finish = false;

    public bool drawC;
    public bool doFade = false;
    public bool doScale = false;
    private void Start()
    {
        // Must run before any rotation, since both the grab and the placement checks use it.
        _maxDistance = Vector3.Distance(disA.position, disB.position);
        for (int i = 0; i < fathers.Count; i++)
        {
            fathers[i].gameObject.AddComponent<ClickToRotate_Stack>().SetDoor(this);
        }
    }

    public void FathersRotateChildren(Transform father)
    {
        if (_finish)
        {
            return;
        }
        // Blocks further clicks on this pivot until its tween completes.
        father.GetComponent<Image>().raycastTarget = false;
        for (int i = 0; i < gos.Count; i++)
        {
            // Grabs pieces within 1.2 times the radius, e.g. radius 100: a piece 110 away is taken
            // and snapped to exactly 100 along the same direction, while one 130 away stays put.
            if (Vector3.Distance(father.position, gos[i].position) < _maxDistance * 1.2f)
            {
                gos[i].SetParent(father);
                gos[i].position = father.position - (father.position - gos[i].position).normalized * _maxDistance;
            }
        }
        father.DORotate(new Vector3(0, 0, father.rotation.eulerAngles.z + rotateAngle), 0.15f).OnComplete(() =>
       {
           father.GetComponent<Image>().raycastTarget = true;
           TryToOpenDoor();
       });
    }


    private void TryToOpenDoor()
    {
        if (CheckIfCanOpen())
        {
            ShowAndHide.ShowHide(sceneName, path_Close, path_Open, openTars, closeTars,doFade,doScale,destoryToolNames);
            _finish = true;
            Debug.Log("Open");
        }
    }

    private bool CheckIfCanOpen()
    {
        for (int i = 0; i < gos.Count; i++)
        {
            if (!gos[i].GetComponent<Children_StackRotate>().CheckIfCorrect(_maxDistance))
            {
                return false;
            }
        }
        return true;
    }
}
