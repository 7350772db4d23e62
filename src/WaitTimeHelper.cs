/*
 * Runs a callback after waitTime seconds via a coroutine on the singleton instance, which
 * GetInstance creates if missing; a null callback is skipped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class WaitTimeHelper : Singleton<WaitTimeHelper>
{
    public static void ScheduleNewFunctionCall(float waitTime, UnityAction function)
    {
        var instance = GetInstance();
        
        instance.StartCoroutine(instance.InvokeCoroutine(waitTime, function));
    }

    private IEnumerator InvokeCoroutine(float waitTime, UnityAction function)
    {
        yield return new WaitForSeconds(waitTime);

        function?.Invoke();
    }
}
