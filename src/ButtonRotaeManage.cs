/*
 * Two buttons turn rotationTar about Z by plus or minus rotateAngle over 0.2 seconds, each
 * computed from the current Z angle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ButtonRotaeManage : MonoBehaviour
{
    public Button btn1;
    public Button btn2;
    public Transform rotationTar;
    public float rotateAngle = 90f;
    // Use this for initialization
    void Start()
    {
        btn1.onClick.AddListener(delegate ()
        {
            // The pressed button stays disabled until its own tween completes, so it cannot
            // restart the turn mid-way; the other button remains usable.
            btn1.interactable = false;
            rotationTar.DORotate(new Vector3(0f, 0f, rotationTar.rotation.eulerAngles.z + rotateAngle), 0.2f).OnComplete(() => btn1.interactable = true);
        }
        );
        btn2.onClick.AddListener(delegate ()
        {
            btn2.interactable = false;
            rotationTar.DORotate(new Vector3(0f, 0f, rotationTar.rotation.eulerAngles.z - rotateAngle), 0.2f).OnComplete(() => btn2.interactable = true);
        }
        );
    }
}
