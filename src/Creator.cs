/*
 * Instantiates Resources prefabs as UI children. In build index 0 the parent is the Canvas/Panel
 * object found by path, in other scenes it is PanelManager.panel, and the second overload takes an
 * explicit parent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Creator : MonoBehaviour
{
    public static GameObject New(string path)
    {
        Transform p = SceneManager.GetActiveScene().buildIndex == 0 ? 
            GameObject.Find("/Canvas/Panel").transform : PanelManager.panel;
        return Instantiate<GameObject>(Resources.Load<GameObject>(path), p, false);
    }

    public static GameObject New(string path, Transform parent)
    {
        return Instantiate<GameObject>(Resources.Load<GameObject>(path), parent, false);
    }

    public static GameObject New()
    {
        Transform p = SceneManager.GetActiveScene().buildIndex == 0 ?
            GameObject.Find("/Canvas/Panel").transform : PanelManager.panel;
        // The parameterless overload always loads the prefab named Em.
        return Instantiate<GameObject>(Resources.Load<GameObject>("Em"), p, false);
    }
}
