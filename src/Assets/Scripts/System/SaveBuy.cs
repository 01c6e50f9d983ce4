/*
 * Keeps a saved list of purchase keys. Start loads a JSON name array from the "SaveBuy"
 * PlayerPrefs entry into the shared instance. Save appends one key and writes the whole array
 * back, and GetBuys returns the array. Save and GetBuys read instance.data, so Start must have set
 * instance first.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveBuy : MonoBehaviour {
    [System.Serializable]
    class SaveBuyData
    {
        public string[] names;
    }
    public static SaveBuy instance;
    
    /// <summary>
    /// Stays null until Start loads a stored entry or Save first runs.
    /// </summary>
    SaveBuyData data;
	// Use this for initialization
	void Start () {
        if (instance == null)
        {
            instance = this;
            if (PlayerPrefs.GetString("SaveBuy")!=string.Empty)
            {
                instance.data =  JsonUtility.FromJson<SaveBuyData>(PlayerPrefs.GetString("SaveBuy"));
                
            }
        }
    }
    public void Save(string str)
    {
        if(str == null)
        {
            return;
        }
        List<string> ns = new List<string>();
        if (instance.data == null)
        {
            instance.data = new SaveBuyData();
        }
        else
        {
            if (instance.data.names != null && instance.data.names.Length>0)
            {
                ns.AddRange(instance.data.names);
            }
             
        }
        ns.Add(str);
        // The array is rebuilt on each call, so a key saved twice is kept as two entries.
        instance.data.names = ns.ToArray();
        PlayerPrefs.SetString("SaveBuy", JsonUtility.ToJson(instance.data));
    }
    public string[] GetBuys()
    {
        if (instance.data == null || instance.data.names == null )
        {
            return new string[0];
        }
        return instance.data.names;
    }
   
}
