/*
 * Fades an Image, or a Text when IsText is set, to transparent and then destroys or deactivates
 * its object. DisappearByMyself chooses whether this happens when the object is clicked or on its
 * own as soon as it is enabled. The removal is written to GameSave right away, before the fade
 * ends. After the fade, OpenOrClose activates the object at openPath and destroys the one at
 * closePath under PanelManager.panel. Awake caches the starting color so OnEnable can reset it,
 * and an optional clip plays either on enable or on click.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG;
using UnityEngine.UI;

using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
public class DisappearSeconds : MonoBehaviour, IPointerClickHandler//到点显示，自动隐藏
{
  public string UsingName = string.Empty;//在一当前工具下激活
  public float SecondsToDisappear = 1;
  public float DisappearMyselfTime = 3;
  public bool FadeOrNot;
  public float fadeNums = 0.8f;
  public bool DisappearByMyself;
  public bool acPlayOnEnable=true;
  public bool IsDestory = true;
  public AudioClip ac;
  public bool IsText;
  public string stepAdd;

  public string openPath, closePath;

  Color normalColor;

  bool click;
  void Awake()
  {
    if (!IsText)
      normalColor = GetComponent<Image>().color;
    else
      normalColor = GetComponent<Text>().color;

  }

  void Start()
  {
    if (FadeOrNot)
    {
      // Loops a fade toward alpha fadeNums over one second, restarting each loop, without end.
      GetComponent<Image>().DOFade(fadeNums, 1).SetLoops(-1);
    }

  }

  public void OnPointerClick(PointerEventData eventData)
  {
    // click makes the component react to a single click only; it is set even when
    // DisappearByMyself is true, though then a click only plays the clip and adds the step.
    if (click)
      return;
    // With UsingName set, clicks count only while the tool returned by Tools.GetUsingName matches
    // it.
    if (!string.IsNullOrEmpty(UsingName))
    {
      if (Tools.GetUsingName() != UsingName)
        return;
    }
    if(!acPlayOnEnable)
      SoundsManager.PlayAClicp(ac);
    if (!DisappearByMyself)
    {
      if (IsDestory)
      {
        if (!IsText)
          GetComponent<Image>().DOFade(0, SecondsToDisappear).OnKill(() => {
            // The activeInHierarchy check skips Destroy when the object has already been
            // deactivated, but OpenOrClose still runs.
            if (gameObject.activeInHierarchy)
              Destroy(gameObject);
            OpenOrClose();
          });
        else
          GetComponent<Text>().DOFade(0, SecondsToDisappear).OnKill(() => {
            if (gameObject.activeInHierarchy)
              Destroy(gameObject);
            OpenOrClose();
          });
        GameSave.instance.SaveDeletePath(GameSave.GetEntirePath(transform));
      }
      else
      {
        if (!IsText)
          GetComponent<Image>().DOFade(0, SecondsToDisappear).OnKill(() => {
            gameObject.SetActive(false);
            OpenOrClose();
          });
        else
          GetComponent<Text>().DOFade(0, SecondsToDisappear).OnKill(() => {
            gameObject.SetActive(false);
            OpenOrClose();
          });
        GameSave.instance.SaveSetFalse(GameSave.GetEntirePath(transform));
      }
    }

    if (!string.IsNullOrEmpty(stepAdd))
      Steps.AddStep(stepAdd);
      click=true;
  }

  void OnEnable()
  {
    if (!IsText)
      GetComponent<Image>().color = normalColor;
    else
      GetComponent<Text>().color = normalColor;
    if (DisappearByMyself)
    {

      // In the automatic mode both paths are saved as soon as the object is enabled, not after the
      // fade.
      GameSave.instance.SaveOpenPath(openPath);
      GameSave.instance.SaveDeletePath(closePath);

      if (IsDestory)
      {
        if (!IsText)
          GetComponent<Image>().DOFade(0, DisappearMyselfTime).OnKill(() => {
            if (gameObject.activeInHierarchy)
              Destroy(gameObject);
            OpenOrClose();
          });
        else
          GetComponent<Text>().DOFade(0, DisappearMyselfTime).OnKill(() => {
            if (gameObject.activeInHierarchy)
              Destroy(gameObject);
            OpenOrClose();
          });
        GameSave.instance.SaveDeletePath(GameSave.GetEntirePath(transform));
      }
      else
      {
        if (!IsText)
          GetComponent<Image>().DOFade(0, DisappearMyselfTime).OnKill(() => {
            gameObject.SetActive(false);
            OpenOrClose();
          });
        else
          GetComponent<Text>().DOFade(0, DisappearMyselfTime).OnKill(() => {
            gameObject.SetActive(false);
            OpenOrClose();
          });
      }
    }
    if (ac != null && acPlayOnEnable)
      SoundsManager.PlayAClicp(ac);
  }

  void OpenOrClose()
  {

    if (!string.IsNullOrEmpty(openPath))
    {
      // Paths are looked up under PanelManager.panel, so they must be relative to it.
      Transform ts = PanelManager.panel.Find(openPath);
      if (ts != null)
        ts.gameObject.SetActive(true);
      GameSave.instance.SaveOpenPath(GameSave.GetEntirePath(ts));
    }

    if (!string.IsNullOrEmpty(closePath))
    {
      Transform ts = PanelManager.panel.Find(closePath);
      if (ts != null)
        Destroy(ts.gameObject);
      GameSave.instance.SaveDeletePath(GameSave.GetEntirePath(ts));
    }

  }
}
