/*
 * Makes a slot accept a tool. A click with a tool whose name is in the owning
 * PutInCorrectPosition's putNames places a child copy of the slot that shows the matching picture.
 * The click also reveals the slot's showPath entry, stores the tool name in PlayerPrefs under the
 * slot's name and asks the owner to check the whole arrangement. Start rebuilds the placed copy
 * from that stored name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickToChangeTool : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Set by PutInCorrectPosition.Start; its putNames, pics, tars and showPath lists are read in
    /// parallel.
    /// </summary>
    public PutInCorrectPosition p;
    /// <summary>
    /// Position of this slot in p.tars, used to pick its showPath entry.
    /// </summary>
    private int index;

    private void Start()
    {
        // An empty string means nothing was placed here.
        string v = PlayerPrefs.GetString(name);
        if (v != string.Empty)
        {
            // The copy becomes this slot's child, which is what CheckToOpen and the childCount
            // test in OnPointerClick look for.
            GameObject go = Instantiate(gameObject, transform, false);
            go.name = v;
            go.transform.position = transform.position;

            index = p.tars.IndexOf(gameObject);

            Image img = go.GetComponent<Image>();
            // pics is indexed in parallel with putNames.
            img.sprite = p.pics[p.putNames.IndexOf(v)];
            img.color = Color.white;

            PickUpTool pk = go.GetComponent<PickUpTool>();
            if (pk == null)
                pk = go.AddComponent<PickUpTool>();

            pk.pickSpirte = Resources.Load<Sprite>("Tools/" + v);
            if (pk.otherPathClose == null)
                pk.otherPathClose = new List<string>();
            pk.otherPathClose.Add(p.showPath[index]);
            pk.removePlayerPrefs = name;
            pk.save = false;

            // Removed so the placed copy does not act as a slot itself.
            Destroy(go.GetComponent<ClickToChangeTool>());
        }
        // Writes back the value just read, so an empty entry stays empty.
        PlayerPrefs.SetString(name, v);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A child means a tool is already placed in this slot.
        if (transform.childCount > 0) return;

        string usingName = Tools.GetUsingName();

        int length = p.putNames.Count;
        // The loop runs to length inclusive: reaching i == length means no name matched and the
        // click is ignored, so three putNames with no match return at i = 3.
        for (int i = 0; i <= length; i++)
        {
            if (i >= length) return;

            if (p.putNames[i] == usingName)
            {
                // index comes from this slot's position in tars, not from i.
                index = p.tars.IndexOf(gameObject);
                break;
            }
        }

        // The placement work is deferred to the callback passed to Tools.UseTool.
        Tools.UseTool(transform, 0.01f, () =>
        {
            GameObject go = Instantiate(this.gameObject, this.transform, false);
            Destroy(go.GetComponent<ClickToChangeTool>());
            go.transform.position = this.transform.position;
            go.GetComponent<Image>().sprite = p.pics[p.putNames.IndexOf(usingName)];
            go.name = usingName;

            PickUpTool pk = go.GetComponent<PickUpTool>();

            // If the path is not found, nothing is activated, but the path is still saved.
            var find = PanelManager.panel.Find(p.showPath[index]);
            Debug.Log(p.showPath[index]);
            if (find != null)
            {
                find.gameObject.SetActive(true);
            }
            GameSave.instance.SaveOpenPath(p.showPath[index]);

            // Only a newly added PickUpTool gets these settings; one already on the copy keeps its
            // own.
            if (pk == null)
            {
                pk = go.AddComponent<PickUpTool>();
                pk.save = false;
                pk.destroy = false;
                if (pk.otherPathClose == null)
                    pk.otherPathClose = new List<string>();
                pk.otherPathClose.Add(p.showPath[index]);
            }
            pk.pickSpirte = Resources.Load<Sprite>("Tools/" + usingName);


            // Start reads this key to rebuild the placement.
            PlayerPrefs.SetString(this.name, usingName);
            pk.removePlayerPrefs = this.name;
            p.CheckToOpen();
            GameSave.instance.SaveTools();
        });
    }
}
