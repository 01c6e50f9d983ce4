/*
 * Shows a loading spinner. ShowRotate creates one shared instance from the Rotating resource under
 * Canvas/Panel on first use and reactivates it afterwards, and HideRotate deactivates it. While
 * enabled, the first child spins and its image fades from white to clear once a second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;
using UnityEngine.EventSystems;
public class DoRotate : MonoBehaviour {

	Transform tr;
	Tweener c;
	static float endTime;
  static bool showing = false;
	static GameObject go;
	void OnEnable()
	{

		tr = transform.GetChild(0);
		tr.GetComponent<Image>().color = Color.white;
		c = tr.GetComponent<Image>().DOColor(Color.clear, 1).SetLoops(-1);
	}

	// Update is called once per frame
	void Update () {
		// Rotation is 50 degrees per second of game time, e.g. 150 degrees at 3 seconds.
		tr.rotation = Quaternion.Euler(new Vector3(0, 0, Time.time * 50));
    // The spinner hides itself 50 seconds after the last ShowRotate call.
    if (showing  && Time.time-endTime>50)
    {
      HideRotate();
    }
	}
    public static void ShowRotate()
	{
		if (go == null)
			go = Instantiate(Resources.Load<GameObject>("Rotating"),GameObject.Find("Canvas/Panel").transform, false);
		go.gameObject.SetActive(true);
		go.name = "Rotating";
    showing = true;
    endTime =Time.time;

	}
	public static void HideRotate()
	{
        if (go == null)
            return;
		go.gameObject.SetActive(false);
    showing = false;
	}
	void OnDisable()
	{
		c.Kill();
	}
}
