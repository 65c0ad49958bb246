/*
 * Counts a delay down by scaled frame time on each Update call and runs the stored action once
 * when it expires.
 */
using System;
using UnityEngine;

public class BWTimer
{
    private float Time;
    private Action Function;
    private bool enabled;

    public BWTimer(Action function, float time)
    {
        Time = time;
        Function = function;
    }

    public void Update()
    {
        Time -= UnityEngine.Time.deltaTime;
        if (Time <= 0 && !enabled)
        {
            Function();
            enabled = true;
        }
    }
}
