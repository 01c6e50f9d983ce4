/*
 * Loads the root panel for the static level into PanelManager.mainRoot, then subscribes a network
 * check to the five-second event and shows an interstitial ad. Level 1 chooses among four panel
 * variants from the PlayerPrefs values "DayNight" and "W1Clean". Levels 2 to 7 load the panel
 * named "Y" plus the level. Any other value loads no panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStart : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads. GameSave also uses it as its save-key
    /// suffix.
    /// </summary>
    public static int level = 1;
    public static GameStart instance;
    public string level1Name = "CU2";
    public List<Sprite> vagueMains;

    void Start()
    { 
        instance = this;
        PanelManager.GetInstance();
        // Any "DayNight" value other than "Night", including none, selects day. A "W1Clean" value
        // of 6 selects the "WW1" variant, so night with 6 loads "WW1N".
        if (level == 1)
        {
            if (PlayerPrefs.GetString("DayNight") == "Night")
            {
                if (PlayerPrefs.GetInt("W1Clean") != 6)
                {
                    PanelManager.GetInstance().Load("W1", "W1N", PanelManager.mainRoot);
                }
                else
                {
                    PanelManager.GetInstance().Load("W1", "WW1N", PanelManager.mainRoot);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("W1Clean") != 6)
                {
                    PanelManager.GetInstance().Load("W1", "W1D", PanelManager.mainRoot);
                }
                else
                {
                    PanelManager.GetInstance().Load("W1", "WW1D", PanelManager.mainRoot);
                }
            }
        }
        else if (level == 2)
        {
            PanelManager.GetInstance().Load("Y2", "Y2", PanelManager.mainRoot);
        }
        else if (level == 3)
        {
            PanelManager.GetInstance().Load("Y3", "Y3", PanelManager.mainRoot);
        }
        else if (level == 4)
        {
            PanelManager.GetInstance().Load("Y4", "Y4", PanelManager.mainRoot);
        }
        else if (level == 5)
        {
            PanelManager.GetInstance().Load("Y5", "Y5", PanelManager.mainRoot);
        }
        else if (level == 6)
        {
            PanelManager.GetInstance().Load("Y6", "Y6", PanelManager.mainRoot);
        }
        else if (level == 7)
        {
            PanelManager.GetInstance().Load("Y7", "Y7", PanelManager.mainRoot);
        }

        // CheckInterNet then runs each time EachSecondsDo raises DoSeconds5.
        EachSecondsDo.DoSeconds5 += CheckInterNet;

        ADManager.Instance.ShowIntersect();
    }

    void CheckInterNet()
    {
        // 不同国家单独判断 
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            // Checked only for Chinese system languages. With no network, the "NetWorkRequest"
            // panel is loaded into PanelManager.panel.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                PanelManager.GetInstance().Load(string.Empty, "NetWorkRequest", PanelManager.panel);
            }
        }
    }
}
