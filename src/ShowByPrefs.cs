/*
 * Toggles two groups of objects each time this component is enabled, based on saved PlayerPrefs
 * integers. Only if every listed key holds 6 are showTars switched on and hideTars switched off;
 * otherwise the reverse happens. An empty showPrefs list leaves everything untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowByPrefs : MonoBehaviour
{

    public List<string> showPrefs;
    public List<GameObject> showTars;
    public List<GameObject> hideTars;

    private void OnEnable()
    {
        if (showPrefs.Count > 0)
        {
            for (int i = 0; i < showPrefs.Count; i++)
            {
                // A missing key reads as 0 through GetInt, so it fails this test; the first
                // failing key applies the reverse state and returns early.
                if (PlayerPrefs.GetInt(showPrefs[i]) != 6)
                {
                    for (int j = 0; j < showTars.Count; j++)
                    {
                        if (showTars.Count > 0 && showTars[j] != null)
                        {
                            showTars[j].SetActive(false);
                        }
                    }
                    for (int j = 0; j < hideTars.Count; j++)
                    {
                        if (hideTars.Count > 0 && hideTars[j] != null)
                        {
                            hideTars[j].SetActive(true);
                        }
                    }
                    return;
                }
            }
            // Reached only when every key matched.
            for (int j = 0; j < showTars.Count; j++)
            {
                if (showTars.Count > 0 && showTars[j] != null)
                {
                    showTars[j].SetActive(true);
                }
            }
            for (int j = 0; j < hideTars.Count; j++)
            {
                if (hideTars.Count > 0 && hideTars[j] != null)
                {
                    hideTars[j].SetActive(false);
                }
            }
        }
    }
}
