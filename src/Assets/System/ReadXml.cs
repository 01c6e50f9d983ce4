/*
 * Loads Tips.xml from StreamingAssets at start and fills the static tipsAll table, which maps a
 * key built from a row's game ID, page and language to that row's tip text. The file is read with
 * WWW inside a coroutine, so tipsAll stays empty until the download and parse finish. TipsInfo
 * builds the same key form, either from the row's cell strings or from numbers and a
 * SystemLanguage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ReadXml : MonoBehaviour
{

    /// <summary>
    /// Recreated in Start, so a second ReadXml starting would discard entries already loaded.
    /// </summary>
    public static Dictionary<string, string> tipsAll;
    void Start()
    {
        tipsAll = new Dictionary<string, string>();
        StartRead();
    }
    void StartRead()
    {
        StartCoroutine(OpenXML());
    }
    IEnumerator OpenXML()
    {
        string filepath = Application.streamingAssetsPath + @"/Tips.xml";
       
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, references to external DTDs or entities inside the file are not
        // fetched.
        xmlDoc.XmlResolver = null;

        WWW www = new WWW(filepath);
        yield return www;
        xmlDoc.LoadXml(www.text);
        www.Dispose();

        XmlNodeList node = null;
        // Scans the root element's children for a worksheet whose first attribute is Sheet1; if
        // several match, the last one wins, and its first child holds the rows.
        foreach (XmlNode sheet in xmlDoc.LastChild.ChildNodes)
        {
            if (sheet.Attributes.Count > 0)
            {
                if (sheet.Attributes[0].Value == "Sheet1")
                {
                    node = sheet.FirstChild.ChildNodes;
                }
            }
        }
        if (node != null)
        {
            foreach (XmlNode item in node)
            {
                // Rows need at least four cells: cell 0 is the language, 1 the game ID, 2 the page
                // and 3 the tip. For cells X, 7, 1, tip the key is 71X.
                if (item.ChildNodes.Count >= 4)
                {
                    TipsInfo ti = new TipsInfo(item.ChildNodes[1].InnerText, item.ChildNodes[2].InnerText, item.ChildNodes[0].InnerText);
                    // When keys repeat, the first row's text is kept.
                    if (!tipsAll.ContainsKey(ti.total))
                    {
                        tipsAll.Add(ti.total, item.ChildNodes[3].InnerText);
                    }
                }
            }
        }
        Debug.Log(tipsAll.Count);


    }
    void GetAllNodes(XmlNodeList xmlNodes, List<XmlNode> nodes)
    {
        foreach (XmlNode node in xmlNodes)
        {
            nodes.Add(node);
            if (node.HasChildNodes)
            {
                GetAllNodes(node.ChildNodes, nodes);
            }
        }
    }
}
public class TipsInfo
{
    public string gameID;
    public string page;
    public string language;
    /// <summary>
    /// Plain concatenation with no separator: gameID 7, page 1 and language X give 71X, matching
    /// the keys stored in tipsAll.
    /// </summary>
    public string total
    {
        get
        {
            return gameID + page + language;
        }
    }
    public TipsInfo(string gameID, string page, string language)
    {
        this.gameID = gameID;
        this.page = page;
        this.language = language;
    }
    public TipsInfo(int gameID, int page, SystemLanguage language)
    {
        this.gameID = gameID.ToString();
        this.page = page.ToString();
        // The three Chinese variants share one label. Languages not listed leave language null, so
        // total is just gameID followed by page.
        switch (language)
        {
            case SystemLanguage.Chinese:
                this.language = "中国";
                break;
            case SystemLanguage.ChineseSimplified:
                this.language = "中国";
                break;
            case SystemLanguage.ChineseTraditional:
                this.language = "中国";
                break;
            case SystemLanguage.English:
                this.language = "美国";
                break;
            case SystemLanguage.Japanese:
                this.language = "日本";
                break;
            default:
                break;
        }
    }

}
