/*
 * Runs a color combination lock. Each object in gos is made clickable through ClickToChangeColor
 * with the colors palette and starts at the palette index given by startColor. OpenDoor compares
 * each current index with correctOrder and checks the required steps. It then records a step and
 * opens or hides targets through ShowAndHide.ShowHide, only once.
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
public class ColorKeyDoor : MonoBehaviour
{
  public Color[] colors;
  public GameObject[] gos;
  public int[] correctOrder;
  public int[] startColor;
  public List<GameObject> closeTars;
  public List<GameObject> openTars;
  public List<string> Step_Need;
  public string Step_Add;
  public string sceneName;
  public List<string> closePath;
  public List<string> openPath;
  public bool doFade;
  public bool doScale=true;
  bool finish;
  public List<string> destoryToolNames;
  void Start()
  {
    for (int i = 0; i < gos.Length; i++)
    {
      GameObject go = gos[i];
      ClickToChangeColor.AddClickToColor(go, this, colors);
      // startColor needs one valid palette index for each entry of gos.
      go.GetComponent<ClickToChangeColor>().x = startColor[i];
      go.GetComponent<Image>().color = colors[startColor[i]];
    }
  }
  public void OpenDoor()
  {
    if (finish)
      return;



    // The key sound plays on every call, before the combination is checked.
    SoundsManager.PlaySound_Key();

    for (int i = 0; i < correctOrder.Length; i++)
    {

      // Only the first correctOrder.Length objects are checked; for example correctOrder {2, 0}
      // passes when gos[0] shows colors[2] and gos[1] shows colors[0].
      if (gos[i].GetComponent<ClickToChangeColor>().x != correctOrder[i])
      {

        return;
      }

    }
    if (Step_Need.Count > 0 && !Steps.CheckStep(Step_Need))
      return;
    if (!string.IsNullOrEmpty(Step_Add))
      Steps.AddStep(Step_Add);
    SoundsManager.PlaySound_OpenDoor();
    finish=true;


    ShowAndHide.ShowHide(sceneName, closePath, openPath, openTars, closeTars,doFade, doScale,destoryToolNames);

    return;
  }

}
