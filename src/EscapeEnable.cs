/*
 * When enabled, plays the level-complete escape screen for the scene named sceneName under
 * PanelManager.mainRoot. It hides the back button, shows an optional DoorOpen object and drops the
 * Escape/Texts block into view. It then wires the Back and optional Next buttons and writes an
 * unlock value for the next level to PlayerPrefs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
public class EscapeEnable : MonoBehaviour
{
	void OnEnable()
	{
		SoundsManager.PlaySound_Congratulation();
		PanelManager.GetInstance().BackToMain.SetActive(false);
		if (PanelManager.mainRoot.Find(sceneName + "/DoorOpen") != null)
			PanelManager.mainRoot.Find(sceneName + "/DoorOpen").gameObject.SetActive(true);
		// Texts bounces down to world y 0 over one second.
		PanelManager.mainRoot.Find(sceneName + "/Escape/Texts").DOMoveY(0, 1).SetEase(Ease.OutBounce);
		PanelManager.mainRoot.Find(sceneName + "/Escape/Texts/Back").GetComponent<Button>().onClick.AddListener(() =>
		{
			this.GetComponent<UIDO>().BackToMenu();
		});
		Transform ts = PanelManager.mainRoot.Find(sceneName + "/Escape/Texts/Next");
		if (ts != null)
		{
			UIDO uido = ts.gameObject.AddComponent<UIDO>();
			uido.GetComponent<Button>().onClick.AddListener(() =>
			{
				uido.NextLevel();
			});
		}
		PlayerPrefs.SetInt("LevelOpen" + (GameStart.level + 1), 6);
	}
	public string sceneName = string.Empty;
}
