/*
 * Base for tutorial steps, each run as a coroutine started by StateMashineTutorial. Timed steps
 * call isPaused every frame to measure how long the machine was paused, then subtract pauseTime
 * from their elapsed time so a pause freezes them rather than letting them skip ahead.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public abstract class StateBasic
{
    private bool startPause = true;
    private float pauseStartTime = 0;
    private bool stopPause = false;
    protected float pauseTime = 0;

    public abstract IEnumerator Update(StateMashineTutorial stateMashine);

    /// <summary>
    /// Called at the start of a step's Update so pause bookkeeping from an earlier run does not
    /// carry over.
    /// </summary>
    protected void initPause()
    {
        pauseStartTime = 0;
        startPause = true;
        stopPause = false;
        pauseTime = 0;
    }

    /// <summary>
    /// The first paused poll records the start time, and the first unpaused poll afterwards adds
    /// the gap; for example, paused at 3.0 s and resumed at 5.5 s adds 2.5 to pauseTime.
    /// </summary>
    public bool isPaused(StateMashineTutorial stateMashine)
    {
        if (stateMashine.IsPaused)
        {
            if (startPause)
            {
                pauseStartTime = Time.timeSinceLevelLoad;
                stopPause = true;
                startPause = false;
            }
            return true;
        }
        else
        {
            if (stopPause)
            {
                pauseTime += Time.timeSinceLevelLoad - pauseStartTime;
                startPause = true;
                stopPause = false;
            }
            return false;
        }
    }
}
