using UnityEngine;

public class EachSecondsDo : MonoBehaviour
{
    public static System.Action DoSeconds3_NotDoing = delegate { return; };
    public static System.Action DoSeconds75 = delegate { return; };
    float seconds3;
    float seconds75;

    private void Update()
    {
        if(Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {
            seconds3 = Time.time;
            return;
        }
        if(Time.time - seconds3 > 3)
        {
            Seconds3Fun();
        }
        if (Time.time - seconds75 > 5)
        {
            Seconds5Fun();
        }
    }

    void Seconds3Fun()
    {
        EachSecondsDo.DoSeconds3_NotDoing();
        seconds3 = Time.time;
    }
    void Seconds5Fun()
    {
        EachSecondsDo.DoSeconds75();
        seconds75 = Time.time;
    }
}
