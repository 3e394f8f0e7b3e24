/*
 * Runs delayed and repeated callbacks as coroutines on one component attached to GameManager's
 * object. An optional key names a running coroutine. Starting another with the same key stops the
 * earlier one, Remove(key) cancels it early, and each coroutine drops its key from the dictionary
 * when it finishes. A coroutine started without a key cannot be cancelled through this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager m_Instance;
    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Holds only keyed coroutines. An entry lives from its start until it completes or Remove is
    /// called.
    /// </summary>
    private Dictionary<string, Coroutine> m_CoroutineDic = new Dictionary<string, Coroutine>();

    public void Remove(string key)
    {
        Coroutine coroutine;
        if (m_CoroutineDic.TryGetValue(key, out coroutine))
        {
            StopCoroutine(coroutine);
            m_CoroutineDic.Remove(key);
        }
    }

    public void Repeat(float interval, int times, Action callBack, string key = null)
    {
        Coroutine coroutine = StartCoroutine(RepeatCoroutine(interval, times, callBack, key));
        // The new coroutine has already started, so Remove stops only the older one under the same
        // key before the new one is recorded.
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }

    public void DelayFrame(Action callBack, string key = null)
    {
        Coroutine coroutine = StartCoroutine(DelayFrameCoroutine(callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }

    public void DelayTime(float delayTime, Action callBack, string key = null)
    {
        Coroutine coroutine = StartCoroutine(DelayTimeCoroutine(delayTime, callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }

    public void DelayRealTime(float delayRealTime, Action callBack, string key = null)
    {
        Coroutine coroutine = StartCoroutine(DelayRealTimeCoroutine(delayRealTime, callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }

    /// <summary>
    /// Waits one frame before the callback.
    /// </summary>
    private IEnumerator DelayFrameCoroutine(Action callBack, string key)
    {
        yield return null;
        callBack.Invoke();
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }

    private IEnumerator DelayTimeCoroutine(float delayTime, Action callBack, string key)
    {
        // Uses scaled time, so a timeScale of 0 stalls this wait; DelayRealTime uses
        // WaitForSecondsRealtime and keeps running.
        yield return new WaitForSeconds(delayTime);
        callBack.Invoke();
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }

    private IEnumerator DelayRealTimeCoroutine(float delayTime, Action callBack, string key)
    {
        yield return new WaitForSecondsRealtime(delayTime);
        callBack.Invoke();
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }

    private IEnumerator RepeatCoroutine(float interval, int times, Action callBack, string key)
    {
        // Waits before each call, so Repeat(1, 3, cb) calls cb at about 1, 2 and 3 seconds. A
        // times value of 0 or less makes no call.
        for (int i = 0; i < times; i++)
        {
            yield return new WaitForSeconds(interval);
            callBack.Invoke();
        }
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }
}
