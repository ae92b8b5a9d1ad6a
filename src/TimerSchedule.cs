/*
 * Runs a callback after delay seconds of scaled time, using a coroutine on the given
 * MonoBehaviour; stopping its coroutines or destroying it cancels the callback.
 */
using UnityEngine;
using System.Collections;

public class TimerSchedule
{
    public delegate void Task();

    private static MonoBehaviour behaviour;

    public static void Schedule(MonoBehaviour _behaviour, float delay, Task task)
    {
        behaviour = _behaviour;
        behaviour.StartCoroutine(DoTask(task, delay));
    }

    private static IEnumerator DoTask(Task task, float delay)
    {
        yield return new WaitForSeconds(delay);
        task();
    }
}
