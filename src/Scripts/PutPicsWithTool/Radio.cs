/*
 * Each click lights a growing run of this object's children, in a cycle, and then asks the shared
 * `RadioCheck` to test the answer. Clicks stop having any effect once `check.finish` is set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Radio : MonoBehaviour, IPointerClickHandler
{
    public RadioCheck check { get; set; }
    public int activeCount { get; set; }

    private void ClickButton()
    {
        if (check.finish) return;

        Image ima = GetComponent<Image>();
        ima.DOFade(1, .1f).OnComplete(() =>
        {
            ima.color = Color.clear;
        });

        // `activeCount` becomes the 1-based index of the last active child, and every child is
        // switched off. The next state then lights one more child. Example with 3 children: 0 lit
        // gives 1, 1 gives 2, 2 gives 3, and 3 lights none. The modulo by `childCount + 1` cycles
        // the stored count 0, 1, 2, 3, 0.
        activeCount = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
                activeCount = i + 1;
            transform.GetChild(i).gameObject.SetActive(false);
        }
        if (activeCount == 0)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
        else if (activeCount > 0 && activeCount < transform.childCount)
        {
            for (int i = 0; i <= activeCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        activeCount = (activeCount + 1) % (transform.childCount + 1);

        check.CheckIfCorrect();
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        ClickButton();
    }
}
