/*
 * Bobs this object along x, or along y when toTop is set, mirrored when localScale.x is negative.
 * In toTop mode, it turns green if the saved W4NTNumFinish value is 6.
 */
using UnityEngine;
using UnityEngine.UI;


public class NextMain : MonoBehaviour
{
    private float x;
    private float y;
    private float z;

    private float lr;

    public bool toTop;

    private void Start()
    {
        x = transform.position.x;
        y = transform.position.y;
        z = transform.position.z;
        lr = transform.localScale.x > 0 ? 1 : -1;

        if (toTop)
        {
            if (PlayerPrefs.GetInt("W4NTNumFinish") == 6)
            {
                GetComponent<Image>().color = Color.green;
            }
        }

    }

    private void Update()
    {
        if (toTop == false)
        {
            // PingPong cycles from 0 to 0.5 and back, so dividing by 5 gives an offset of 0 to 0.1
            // world units.
            transform.position = new Vector3(x + Mathf.PingPong(Time.time, 0.5f) / 5 * lr, y, z);
        }
        else
        {
            transform.position = new Vector3(x , y + Mathf.PingPong(Time.time, 0.5f) / 5 * lr, z);
        }
        
    }
}
