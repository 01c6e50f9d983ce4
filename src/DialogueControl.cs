/*
 * Plays a dialogue as a sequence of lines: contents holds the text, and order, at the same
 * position, holds the index of the speaking character. Set_Order_Contents must run before Start,
 * which records each character's resting position and fades in contentMask before the first line.
 * Each line moves its speaker to posA or posB and types the text; a click finishes a line still
 * being typed or moves to the next one. After the last line EndSpeak fades out, optionally
 * activates open and destroys close with saved state, and destroys this panel.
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
public class DialogueControl : MonoBehaviour, IPointerClickHandler
{
  public List<Transform> characters;
  public Transform contentMask; 
  public Transform posA;//A的位置
  public Transform posB;//B的位置
  public Text dialogueContent;//对话内容
  List<Vector3> rawPositions;
  List<string> contents;
  List<int> order;
  /// <summary>
  /// The index of the character currently standing at a speaking slot, so NextSpeak knows whom to
  /// send back.
  /// </summary>
  int speakingIndex;
  int dialogueNum;
  bool ending;
  bool starting;
  /// <summary>
  /// True while the current line is still being typed; starting and ending block clicks during the
  /// fade in and fade out.
  /// </summary>
  bool speaking;
  public GameObject open;
  public GameObject close;
  bool notSave;
  public void Set_Order_Contents(List<string> contents, List<int> order)
  {
    this.contents = contents;
    this.order = order;
  }
  public void Set_Order_Contents(List<string> contents, List<int> order, GameObject open, GameObject close, bool doNotSave)
  {
    this.contents = contents;
    this.order = order;
    this.open = open;
    this.close = close;
    notSave = doNotSave;
  }
  void Start()
  {
    if (contents.Count < 0 || order.Count < 0)
    {
      Debug.Log("empty string or order");
      return;
    }

    dialogueContent.GetComponent<Text>().font = Resources.Load<Font>("AaWanWan");
    rawPositions = new List<Vector3>();
    for (int i = 0; i < characters.Count; i++)
    {
      rawPositions.Add(characters[i].position);
    }
    StartSpeak();
    speaking = true;
  }
  void StartSpeak()
  {
    speakingIndex = 0;
    dialogueNum = 0;

    Image ima = contentMask.GetComponent<Image>();
    starting = true;
    // The first line starts on kill, which runs when the fade ends.
    ima.DOFade(1, 0.6f).OnKill(() =>
    {
      Speaking(0);
      starting = false;
    });
  }
  void Speaking(int contentIndex)
  {
    speaking = true;
    speakingIndex = order[contentIndex];
    dialogueContent.DOKill();
    dialogueContent.text = string.Empty;
    string content = contents[contentIndex];
    Transform tar = (order[contentIndex] % 2 == 0 ? posA : posB);//偶数A，奇数B
    dialogueContent.DOKill();
    dialogueContent.text = string.Empty;
    // Typing starts on kill, which runs when the move finishes or is cut short; it takes 0.1
    // seconds per character, so a 30 character line takes 3 seconds.
    characters[order[contentIndex]].DOMove(tar.position, 0.4f).OnKill(() =>
    {
      dialogueContent.DOText(content, content.Length * 0.1f, true, ScrambleMode.None, null).SetEase(Ease.Linear).OnComplete(() =>
      {
        speaking = false;

      });
    });

  }

  void FinishSpeak()
  {

    dialogueContent.DOKill();
    // Skips the animations: every character snaps back to its resting position, the speaker jumps
    // to its slot and the full line is shown at once.
    speakingIndex = order[dialogueNum];
    for (int i = 0; i < characters.Count; i++)//所有人归位
    {
      characters[i].DOKill();
      characters[i].position = rawPositions[i];
    }
    Transform tar = (order[dialogueNum] % 2 == 0 ? posA : posB);//偶数A，奇数B
    characters[order[dialogueNum]].position = tar.position;//移动人物
    dialogueContent.text = contents[dialogueNum];
    speaking = false;

  }
  void NextSpeak()
  {

    dialogueContent.DOKill();
    dialogueContent.text = string.Empty;

    dialogueNum++;

    for (int i = 0; i < characters.Count; i++)//所有人归位
    {
      characters[i].DOKill();

    }
    // dialogueNum was already advanced, so reaching contents.Count means the last line has been
    // shown.
    if (dialogueNum >= contents.Count)//如果全说完了
    {

      EndSpeak();

      return;
    }
    speaking = true;
    // The previous speaker walks back to its resting position before the next line begins.
    characters[speakingIndex].DOMove(rawPositions[speakingIndex], 0.4f).OnKill(() => { Speaking(dialogueNum); });
  }


  public void EndSpeak()
  {
    ending = true;
    dialogueContent.DOKill();
    for (int i = 0; i < characters.Count; i++)//所有人归位
    {
      characters[i].DOKill();
      characters[i].position = rawPositions[i];

    }
    dialogueContent.gameObject.SetActive(false);

    Image ima=contentMask.GetComponent<Image>();
    Color rawContentColor=ima.color;
    ima.DOFade(0,0.4f).OnComplete(()=>{
      ima.color=rawContentColor;
      ima.gameObject.SetActive(false);
      ending = false;


    if (open != null)
    {
      open.SetActive(true);
      if(!notSave)
        GameSave.instance.SaveOpenPath(GameSave.GetEntirePath(open.transform));
    }
    if (close != null)
    {
      // Destroy takes effect at the end of the frame, so close.transform can still be read for the
      // saved path.
      Destroy(close);
      if(!notSave)
        GameSave.instance.SaveDeletePath(GameSave.GetEntirePath(close.transform));
    }
    Destroy(gameObject);
    


    });
  }
  public void OnPointerClick(PointerEventData eventData)
  {
    if (ending)
      return;
    if (starting)
      return;
    if (!speaking)
    {
      NextSpeak();
    }
    else
    {
      FinishSpeak();
    }

  }
}
