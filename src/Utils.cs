using System;
using System.Collections;
using UnityEngine;

public static class Utils
{
    // Run with StartCoroutine: waits waitTime seconds (scaled time), then runs action.
    public static IEnumerator DelayMethod(float waitTime, Action action)
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }
}
