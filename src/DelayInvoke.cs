/*
 * Runs a callback after a given number of seconds, using a coroutine on one hidden component that
 * is created on first use and kept across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 延迟执行
/// </summary> 
public class DelayInvoke : MonoBehaviour
{
    void Awake()
    {
        this.enabled = false;
        // Awake runs inside AddComponent, so instance is already set when delayDo starts the
        // coroutine.
        instance = this;
    }

    private static DelayInvoke instance;
    private static bool hasInit = false;

    /// <summary>
    /// 延迟执行
    /// action 延迟执行的方法
    /// time 延迟的时间
    /// </summary> 
    public static void delayDo(Action action, float delayTime)
    {
        if (!hasInit)
        {
            hasInit = true;
            GameObject obj = new GameObject("DelayInvoke");
            obj.AddComponent<DelayInvoke>();
            DontDestroyOnLoad(obj);
        }

        instance.StartCoroutine(start(action, delayTime));
    }

    public static IEnumerator start(Action action, float delayTime)
    {
        yield return new
            WaitForSeconds(delayTime);
        // A null action only waits and then does nothing.
        if (action != null)
        {
            action();
        }
    }
}
