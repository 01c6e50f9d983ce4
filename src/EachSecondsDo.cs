/*
 * Raises two static callbacks: DoSeconds3_NotDoing after 3 s without a click or touch, and
 * DoSeconds5 every 5 s.
 */
using UnityEngine;

public class EachSecondsDo : MonoBehaviour
{
    /// <summary>
    /// Both start as empty delegates, so invoking them needs no subscriber.
    /// </summary>
    public static System.Action DoSeconds3_NotDoing = delegate { return; };
    public static System.Action DoSeconds5 = delegate { return; };
    float seconds3;
    float seconds5;

    private void Update()
    {
        // A frame with input resets the 3 s timer and returns before the 5 s check, so a held
        // touch delays both callbacks.
        if(Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {
            seconds3 = Time.time;
            return;
        }
        if(Time.time - seconds3 > 3)
        {
            Seconds3Fun();
        }
        if (Time.time - seconds5 > 5)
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
        EachSecondsDo.DoSeconds5();
        seconds5 = Time.time;
    }
}
