/*
 * Once both "PutMoon" and "PutSun" are recorded, a click reveals the hand and gem in the WW1
 * scenes and removes "ClckLoad". It writes these changes to the save and applies them to any live
 * objects it finds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EyeCheck : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
         if (Steps.CheckStep("PutMoon") && Steps.CheckStep("PutSun"))
        {
            GameSave.instance.SaveOpenPath("Mains/WW1D/HandOpen");
            GameSave.instance.SaveOpenPath("Mains/WW1N/BlackHand");
            GameSave.instance.SaveOpenPath("Mains/WW1N/黄色宝石");
            GameSave.instance.SaveDeletePath("Mains/WW1N/ClckLoad");
            // The live objects may not be loaded, so each lookup is null-checked. BlackHand and
            // ClckLoad are searched under `PanelManager.panel` with the "Mains/" prefix, and the
            // gem under `mainRoot`.
            var bh = PanelManager.panel.Find("Mains/WW1N/BlackHand");
            if (bh != null)
            {
                bh.gameObject.SetActive(true);
            }
            
            var yl = PanelManager.mainRoot.Find("WW1N/黄色宝石");
            if (yl != null)
            {
                yl.gameObject.SetActive(true);
            }

            var cck = PanelManager.panel.Find("Mains/WW1N/ClckLoad");
            if (cck != null)
                Destroy(cck.gameObject);
        }
    }
}
