/*
 * Keeps a game clock and runs delayed or repeated actions as coroutines on this component. The
 * clock is static, so every Timer shares it: StartGame sets it, Update adds deltaTime only while
 * running, and StopGame and Continue pause and resume it without resetting it.
 */
using System;
using System.Collections;
using UnityEngine;

public class Timer : MonoBehaviour
{
    public static float curTimeInSec { get; private set; }

    private bool isRunning;

    public void StartGame(float startTime)
    {
        curTimeInSec = startTime;
        isRunning = true;
    }

    public void StopGame()
    {
        isRunning = false;
    }

    public void Continue()
    {
        isRunning = true;
    }

    private void Update()
    {
        if (isRunning)
        {
            curTimeInSec += Time.deltaTime;
        }
    }

    public Coroutine CustomIvoke(float delay, Action action)
    {
        return StartCoroutine(InvokeAfter(delay, action));
    }

    public Coroutine CustomIvokeRepeatin(float duration, float interval, Action action)
    {
        return StartCoroutine(InvokeRepeating(duration, interval, action));
    }

    public void StopInvoke(Coroutine coroutine)
    {
        StopCoroutine(coroutine);
    }

    private IEnumerator InvokeAfter(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    private IEnumerator InvokeRepeating(float duration, float interval, Action action)
    {
        float elapsed = 0f;
        int calls = 0;
        // Total number of calls. The small margin stops float error from truncating a whole ratio
        // one short; duration 3 and interval 0.5 give 6 calls.
        int allCalls = (int)(duration / interval + 0.001f);
        while (calls < allCalls)
        {
            yield return null;
            elapsed += Time.deltaTime;
            // Calls due so far, capped at the total. A long frame runs several calls at once.
            int due = Math.Min(allCalls, (int)(elapsed / interval + 0.001f));
            for (; calls < due; calls++)
            {
                action();
            }
        }
    }
}
