/*
 * On click, shows the tool name text for textIndex through Tools.instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ClickToShowText : MonoBehaviour, IPointerClickHandler
{
  public string textIndex;
  public void OnPointerClick(PointerEventData eventData)
  {
    Tools.instance.ShowToolName(textIndex);
  }
}
