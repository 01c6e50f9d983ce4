/*
 * Fades this image in and out over 0.4 s each, then destroys it and records the deletion in the
 * save. When the fade-in ends, it shows `autoShow` and saves it as opened.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlantFlowerGrow : MonoBehaviour
{
    public GameObject autoShow;
    private static bool saved;

    private void Start()
    {
        var ima = GetComponent<Image>();
        // Kills tweens already running on the image so the alpha starts from 0.
        ima.DOKill();
        ima.color = new Color(ima.color.r, ima.color.g, ima.color.b, 0);
        ima.DOFade(1, 0.4f)
            .OnKill(() =>
            {
                ima.DOFade(0, 0.4f).OnKill(() =>
                {
                    // Unity's overloaded equality reports a destroyed component as null. This
                    // skips the save and Destroy if the object went away during the fade.
                    if (this != null && gameObject != null)
                    {
                        GameSave.instance.SaveDeletePath(GameSave.GetEntirePath(transform));
                        Destroy(gameObject);
                    }
                });
                if (autoShow != null)
                {
                    autoShow.SetActive(true);
                    GameSave.instance.SaveOpenPath(autoShow.transform);
                }
            });
    }
}
