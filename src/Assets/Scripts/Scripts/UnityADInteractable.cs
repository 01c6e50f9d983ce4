/*
 * Each time the object is enabled, makes its Button clickable only if ADManager reports a reward
 * video ready. The state is not refreshed while the object stays enabled.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class UnityADInteractable : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<Button>().interactable = ADManager.Instance.IsRewardVideoReady;
    }
}
