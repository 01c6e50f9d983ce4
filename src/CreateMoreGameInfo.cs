/*
 * Adds one button per entry of GetMoreGameInfo's static urls and imas arrays, and each button
 * opens its link. Start builds the buttons at once if the request has finished, and WaitForRequest
 * waits for GetInfo before doing the same.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreateMoreGameInfo : MonoBehaviour
{
    public static CreateMoreGameInfo instance;
    public GameObject moreGamePre;
    public Transform content;
    public Text loading;

    private void Start()
    {
        instance = this;

        if (GetMoreGameInfo.requestFinish)
        {
            Destroy(loading.gameObject);
            ShowPics();
        }
    }

    IEnumerator WaitForRequest()
    {
        yield return GetMoreGameInfo.instance.GetInfo();

        Destroy(loading.gameObject);
        ShowPics();
    }

    void ShowPics()
    {
        Debug.Log(GetMoreGameInfo.urls.Length);
        for (int i = 0; i < GetMoreGameInfo.urls.Length; i++)
        {
            GameObject go = Instantiate(moreGamePre, content, false);
            // The imas array needs at least as many entries as urls.
            go.GetComponent<Image>().sprite = GetMoreGameInfo.imas[i];

            string link = GetMoreGameInfo.urls[i];
            // Drops the last six characters, so a 20-character entry opens its first 14. The link
            // is declared inside the loop, so each listener keeps its own value.
            link = link.Remove(link.Length - 6, 6);//移除最后6个字符
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                Application.OpenURL(link);
                Debug.Log(link);
            });
        }
    }
}
