/*
 * A coroutine that waits time seconds of scaled time and then invokes ac; it must be started with
 * StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Wait : MonoBehaviour
{
    public static IEnumerator ForSeconds(float time , Action ac)
    {
        yield return new WaitForSeconds(time);
        ac.Invoke();
    }
}
