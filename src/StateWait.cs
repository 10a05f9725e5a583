/*
 * Tutorial step that waits WaitTime seconds of unpaused time before advancing the machine.
 */
using System.Collections;
using UnityEngine;

public class StateWait : StateBasic
{


    public float WaitTime
    {
        get;
        set;
    }

    public StateWait(float waitTime)
    {
        WaitTime = waitTime;
    }

    public override IEnumerator Update(StateMashineTutorial stateMashine)
    {
        this.initPause();
        float time = Time.timeSinceLevelLoad;
        float elapsedTime = 0;

        // With WaitTime 2 and a 1 s pause in between, the step ends about 3 s after it began. A
        // zero or negative WaitTime advances without yielding.
        while (elapsedTime < WaitTime)
        {
            if (!isPaused(stateMashine))
            {
                elapsedTime = Time.timeSinceLevelLoad - time - pauseTime;
            }
            yield return null;
        }
        stateMashine.NextStep();
    }
}
