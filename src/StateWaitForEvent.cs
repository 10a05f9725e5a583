/*
 * Tutorial step that waits until the machine's Continue is called. It subscribes to OnContinue,
 * polls once per frame until the handler clears wait, then unsubscribes and advances.
 */
using System.Collections;
using UnityEngine;

public class StateWaitForEvent : StateBasic
{
    private bool wait;

    public StateWaitForEvent()
    {
        wait = true;
    }

    public override IEnumerator Update(StateMashineTutorial stateMashine)
    {
        this.initPause();
        stateMashine.OnContinue += stateMashine_OnContinue;

        // IsPaused is not consulted here; only OnContinue ends the wait.
        while (wait)
            yield return null;
        stateMashine.OnContinue -= stateMashine_OnContinue;
        stateMashine.NextStep();
    }

    void stateMashine_OnContinue()
    {
        wait = false;
    }
}
