/*
 * Downloads a text list of other games plus one image per entry and publishes them through the
 * static fields urls and imas. The requestFinish flag is set only when every image has been tried.
 * GetInfo must be started as a coroutine by a caller. Start keeps the first instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetMoreGameInfo : MonoBehaviour
{
    public static string[] urls;
    public static List<Sprite> imas;
    public static bool requestFinish;
    public static GetMoreGameInfo instance;

    public Coroutine getInfoCor;

    // Start is called before the first frame update
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    //获取其他游戏的配置文件
    public IEnumerator GetInfo()
    {
        string configAddress = "http://203.0.113.10/Android_google_1/config.txt?";

        // Appending the current UTC short time after "?" changes the query over time, so cached
        // responses are not reused.
        WWW txt = new WWW(configAddress + System.DateTime.UtcNow.ToShortTimeString());
        yield return txt;
        // On a failed list request nothing is published and requestFinish stays false.
        if (txt.error != null)
        {
            Debug.Log(txt.error);
            txt.Dispose();
            yield break;
        }

        Debug.Log(txt.text);
        List<string> temName = new List<string>();
        string[] strs = txt.text.Split('\n');
        txt.Dispose();
        foreach (string s in strs)
        {
            // Keeps trimmed lines of at least 5 characters whose last three characters differ from
            // PJSwitch.instance.switchID. With switchID "001", the line "G2_001" is dropped.
            string s1 = s.Trim();
            if (s1.Length < 5)
                continue;
            if (s1.Substring(s1.Length - 3, 3) != PJSwitch.instance.switchID)
            {
                temName.Add(s1);
            }
        }
        urls = temName.ToArray();

        imas = new List<Sprite>();
        for (int i = 0; i < urls.Length;i++)
        {
            string header = "http://203.0.113.10/Android_google_1/";
            // The image name is the fifth character from the end, so "G2_002" (length 6) gives
            // Substring(1,1) = "2" and fetches 2.PNG.
            string transName = urls[i].Substring(urls[i].Length - 5, 1);
            string ender = ".PNG?";
            string address = header + transName + ender + System.DateTime.UtcNow.ToShortTimeString();
            WWW ima = new WWW(address);
            yield return ima;
            Debug.Log(address);
            // Failed images are skipped, so imas can be shorter than urls and their indexes then
            // no longer line up.
            if (ima.error != null)
            {
                Debug.Log(ima.error);
                ima.Dispose();
                continue;
            }
            else
            {
                imas.Add(Sprite.Create(ima.texture,new Rect(0,0,ima.texture.width,ima.texture.height),new Vector2(0.5f, 0.5f)));
                ima.Dispose();
            }
        }
        Debug.Log(imas.Count);
        requestFinish = true;

    }
}
