/*
 * Toggles a slide-out menu: each click slides the ts transform between its starting x and the x of
 * pHide, while a child named Gear rotates between 0 and 180 degrees. Start wires the ads, menu and
 * shop buttons under Mask. It also subscribes HideUI to EachSecondsDo.DoSeconds3_NotDoing, and
 * OnDestroy removes that subscription again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class ClickToShowUI : MonoBehaviour, IPointerClickHandler
{
  public Transform ts;
  public Transform pHide;
  Vector3 pShow;
  /// <summary>
  /// Starts true, so the panel is treated as shown at its starting position and the first click
  /// hides it.
  /// </summary>
  bool show = true;
  Vector3 pShow2;
  GameObject mask;
  void Start()
  {
    pShow = ts.position;
    mask = transform.Find("Mask").gameObject;
    transform.Find("Mask/Things/ADS").GetComponent<Button>().onClick.AddListener(delegate ()
    {
      PurchaseProcess.BuyAD();
      SoundsManager.PLaySound_Bubble();
    });

    transform.Find("Mask/Things/Menu").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
    {
      this.GetComponent<UIDO>().BackToMenu();
      SoundsManager.PLaySound_Bubble();
    });

    transform.Find("Mask/Things/ShopButton/ShopButton").GetComponent<Button>().onClick.AddListener(delegate ()
    {
      PanelManager.GetInstance().ShowCreateGoldPanel();
    });

    EachSecondsDo.DoSeconds3_NotDoing+=HideUI;
  }
  void OnDestroy()
  {
    EachSecondsDo.DoSeconds3_NotDoing-=HideUI;
  }
  public void ShowUI()
  {
    mask.SetActive(true);
    transform.Find("Gear").DORotate(new Vector3(0, 0, 0), 0.6f, RotateMode.Fast).SetEase(Ease.OutBack);
    // Clicks on this image are turned off while the 0.6 second slide runs, so a second click
    // cannot start the opposite tween midway; they come back when the slide completes.
    GetComponent<Image>().raycastTarget = false;
    ts.DOMoveX(pShow.x, 0.6f, false).SetEase(Ease.OutBack).OnComplete(() => { GetComponent<Image>().raycastTarget = true; });
    show = true;
  }
  public void HideUI()
  {
    GetComponent<Image>().raycastTarget = false;
    transform.Find("Gear").DORotate(new Vector3(0, 0, 180), 0.6f, RotateMode.Fast).SetEase(Ease.InBack);
    // Here the re-enable and the hiding of Mask run on kill, which runs both when the slide ends
    // and when the tween is killed early.
    ts.DOMoveX(pHide.position.x, 0.6f, false).SetEase(Ease.InBack).OnKill(() => { GetComponent<Image>().raycastTarget = true; mask.SetActive(false); });
    show = false;
  }
  public void OnPointerClick(PointerEventData eventData)
  {
    if (show)
      HideUI();
    else
      ShowUI();

    SoundsManager.PlaySound_Key();
  }
}
