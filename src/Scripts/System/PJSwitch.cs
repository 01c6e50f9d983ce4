/*
 * Fetches a remote on/off switch once per run. The first instance survives scene loads, passes its
 * two addresses to UIDO, then requests the game's config using switchID. switchOpen becomes true
 * only when the reply's state and comment are both 1; a failed request leaves it at its previous
 * value, false by default.
 */
using UnityEngine;
using System.Collections;

public class PJSwitch : MonoBehaviour
{
    public static bool switchOpen;

    public string switchID;
    public string pjAddress;
    public string moreGameAddress;
    public GetMoreGameInfo getMoreGameInFo;

    public static PJSwitch instance;
    // Use this for initialization
    void Start()
    {
        // Later copies, such as one in a reloaded scene, skip all setup.
        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;

            UIDO.pjAddress = pjAddress;
            UIDO.moreGameAddress = moreGameAddress;
            StartCoroutine(LoadConfig());
        }
    }
    IEnumerator LoadConfig()
    {
        // Defers the request until the end of the first frame.
        yield return new WaitForEndOfFrame();
        WWW www = new WWW("http://switch.example/getgameinfo.php?gameid=" + switchID);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            ConfigInfo info = ConfigInfo.CreateFromJSON(www.text);
            if (info.state == 1 && info.comment == 1)
            {
                switchOpen = true;
            }                
            else
            {
                switchOpen = false;
            }
                
            Debug.Log("pj switch: " + info.state + " " + info.comment);
        }
        else
        {
            Debug.Log(www.error);
        }
        www.Dispose();
    }

    /// <summary>
    /// Field names match the keys of the JSON reply, which JsonUtility fills by name.
    /// </summary>
    public class ConfigInfo
    {
        public int state;
        public int comment;

        public static ConfigInfo CreateFromJSON(string jsonString)
        {
            return JsonUtility.FromJson<ConfigInfo>(jsonString);
        }
    }
}
