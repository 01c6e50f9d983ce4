/*
 * A bridge puzzle with four clickable digit texts and one rotatable piece. Each of the five parts
 * gets a click handler that calls CheckKeyCorrect after every change. A correct combination opens
 * the bridge and writes the new state to the save.
 */
using UnityEngine;
using UnityEngine.UI;

public class BridgeOpen : MonoBehaviour
{
    public Text t1;
    public Text t2;
    public Text t3;
    public Text t4;

    public Transform r;


    private void Start()
    {
        t1.gameObject.AddComponent<BridgeT>().b = this;
        t2.gameObject.AddComponent<BridgeT>().b = this;
        t3.gameObject.AddComponent<BridgeT>().b = this;
        t4.gameObject.AddComponent<BridgeT>().b = this;
        r.gameObject.AddComponent<BridgeRotate>().b = this;
    }

    public void CheckKeyCorrect()
    {
        // Solved when the piece's z rotation is within 2 degrees of 90 and the digits read 1, 2,
        // 4, 5.
        if (Mathf.Abs(r.rotation.eulerAngles.z - 90) < 2 || Mathf.Abs(r.rotation.eulerAngles.z - 90) > 358)
            if (t1.text == "1" && t2.text == "2" && t3.text == "4" && t4.text == "5")
                OpenSucceed();
    }

    private void OpenSucceed()
    {
        // Every scene change here is mirrored in GameSave with its full path, and the step is
        // recorded in both Steps and the save, so reloading restores the open bridge.
        PanelManager.UnLoadScenes(true);
        PanelManager.mainRoot.Find("W3D/BridgeOpen").gameObject.SetActive(true);
        GameSave.instance.SaveOpenPath("Mains/W3D/BridgeOpen");
        Destroy(PanelManager.mainRoot.Find("W3D/BridgeClick").gameObject);
        GameSave.instance.SaveDeletePath("Mains/W3D/BridgeClick");
        Steps.AddStep("BridgeOn");
        GameSave.instance.SaveStep("BridgeOn");
    }
}
