/*
 * Picture slot for a PictureKeyDoor: a click on an object named "SwitchButton" asks the door to
 * try opening, and any other click hands this slot to the door.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickToChangePic : MonoBehaviour, IPointerClickHandler
{
    PictureKeyDoor _parent;

    [HideInInspector]
    public int pictureID;

    public void ChangeSprite(Sprite s)
    {
        GetComponent<Image>().sprite = s;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (name == "SwitchButton")
            _parent.TryToOpen();
        else
            _parent.ClickThePicture(this);
    }

    public void Sets(PictureKeyDoor parent, Sprite sp, int id)
    {
        _parent = parent;
        // With a null sprite only the parent is stored; the image and pictureID keep their current
        // values.
        if (sp == null)
            return;
        GetComponent<Image>().sprite = sp;
        pictureID = id;
    }
}
