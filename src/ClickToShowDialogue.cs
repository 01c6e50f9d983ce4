/*
 * Builds a list of localized dialogue lines when the object starts. On a click, or automatically
 * after enabling, it opens a dialogue panel that plays them. Start turns each entry of
 * dialogueIndexes into a lookup key in ReadXml.tipsAll. StartDialogue then hands those lines, the
 * speaker order and the optional open and close objects to the DialogueControl on the loaded
 * panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
public class ClickToShowDialogue : MonoBehaviour, IPointerClickHandler
{
  public List<string> dialogueIndexes;
  public List<int> order;
  List<string> contents;
  public bool autoStart;
  public float delayTime = 0.5f;
  bool _hasStarted;
  public bool repeat;
  public GameObject open;
  public GameObject close;
  public bool doNotSave;
  void OnEnable()
  {
    if (autoStart)
    {
      Invoke("StartDialogue", delayTime);
    }
  }
  void Start()
  {

    contents = new List<string>();
    // The suffix depends on the system language; any language other than the three checked leaves
    // it empty.
    string appendPath = string.Empty;
    if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
    {
      appendPath = "中国";


    }
    else if (Application.systemLanguage == SystemLanguage.English)
    {
      appendPath = "美国";

    }
    else if (Application.systemLanguage == SystemLanguage.Japanese)
    {
      appendPath = "日本";

    }
    foreach (string s in dialogueIndexes)
    {
      // The key is the level, the index and the language suffix joined; for example level 3 and
      // index "a" give "3a" followed by the suffix.
      string path = GameStart.level.ToString() + s + appendPath;
      contents.Add(ReadXml.tipsAll[path]);
    }
  }
  public void OnPointerClick(PointerEventData eventData)
  {
    if (!autoStart)
      Invoke("StartDialogue", delayTime);
  }
  void StartDialogue()
  {
    // _hasStarted makes the dialogue play once; with repeat set it is never set, so each trigger
    // opens a new panel.
    if (!_hasStarted)
    {

      if (!repeat)
        _hasStarted = true;

      // Only when open or close is assigned is the longer overload used, which also passes
      // doNotSave.
      if (open != null || close != null)
        PanelManager.GetInstance().Load(string.Empty, "DialogueMask", PanelManager.panel).GetComponent<DialogueControl>().Set_Order_Contents(contents, order, open, close, doNotSave);
      else
        PanelManager.GetInstance().Load(string.Empty, "DialogueMask", PanelManager.panel).GetComponent<DialogueControl>().Set_Order_Contents(contents, order);
    }
  }
}
