/*
 * Keyed countdowns of the menu (the transmute cooldown, key "CooldownTransmute"). Each writes the
 * time left as "mm:ss" into its Text every frame on the real-time clock, then shows "00:00" and
 * calls its action. Starting a key again replaces its countdown; StopCountDown ends it without
 * the action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountDownTime : MonoBehaviour
{
    public static CountDownTime Instance { get; private set; }

    private Dictionary<string, Coroutine> countDowns = new Dictionary<string, Coroutine>();

    void Awake()
    {
        Instance = this;
    }

    public void CountDown(float time, Text txtTime, Action onDone, string key)
    {
        StopCountDown(key);
        countDowns[key] = StartCoroutine(RunCountDown(time, txtTime, onDone, key));
    }

    public void StopCountDown(string key)
    {
        Coroutine countDown;
        if (countDowns.TryGetValue(key, out countDown))
        {
            countDowns.Remove(key);
            StopCoroutine(countDown);
        }
    }

    IEnumerator RunCountDown(float time, Text txtTime, Action onDone, string key)
    {
        float endTime = Time.realtimeSinceStartup + time;
        while (Time.realtimeSinceStartup < endTime)
        {
            txtTime.text = FormatTime(endTime - Time.realtimeSinceStartup);
            yield return null;
        }
        countDowns.Remove(key);
        txtTime.text = FormatTime(0);
        onDone();
    }

    static string FormatTime(float seconds)
    {
        int total = Mathf.CeilToInt(seconds);
        return string.Format("{0:00}:{1:00}", total / 60, total % 60);
    }
}
