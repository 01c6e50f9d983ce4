/*
 * Each time this object is enabled, waits 0.8 s, fades its Image out over 0.2 s, then hides itself
 * and activates show.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShowDialogue : MonoBehaviour
{
    public GameObject show;
    private void OnEnable()
    {
        StartCoroutine(Wait.ForSeconds(0.8f, () =>{
          
            Debug.Log("ss");
            GetComponent<Image>().DOFade(0, 0.2f).OnKill(() =>
            {
                gameObject.SetActive(false);
                show.SetActive(true);
            });
        }));
    }
}
