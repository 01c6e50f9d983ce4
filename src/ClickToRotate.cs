/*
 * Turns the object about Z by a fixed angle on each mouse press on its collider, and after the 0.1
 * second turn has its RotateKeyDoor re-check the key. nowRotate is the base for the next turn;
 * Start reads it from the current Z rotation, replacing the default. Setting finish stops further
 * turns.
 */
using UnityEngine;
using DG.Tweening;

public class ClickToRotate : MonoBehaviour {
    float angle;
    RotateKeyDoor parent;
    [HideInInspector]
    public float nowRotate = 160f;
    [HideInInspector]
    public bool finish;

    void Start()
    {
        nowRotate = transform.eulerAngles.z;
    }

    public void OnMouseDown()
    {
        if (finish)
            return;

        transform.DORotate(new Vector3(0f, 0f, nowRotate+angle), .1f).OnComplete(delegate()
            {
                // Re-read from eulerAngles, which Unity reports within 0 to 360, so the base stays
                // in that range instead of growing with each turn.
                nowRotate = transform.eulerAngles.z;
                parent.UpdateNowKeys();//实时更新顺序；
                nowRotate = transform.eulerAngles.z;
            });
    }

    public static void AddClickToRotate(GameObject go,float angle,RotateKeyDoor parent)
    {
        go.AddComponent<ClickToRotate>().SetAngleAndParent(angle,parent);
    }

    public void SetAngleAndParent(float angle, RotateKeyDoor parent)
    {
        this.angle = angle;
        this.parent = parent;
    }
}
