/*
 * Animates a press: over 0.2 s of unpaused time it slides StateTransform 20 units left and shrinks
 * its scale from (1.8, 1.7) to (1.65, 1.55), then advances the machine.
 */
using System.Collections;
using UnityEngine;

public class StateClickDown : StateBasic
{
    public RectTransform StateTransform
    {
        get;
        set;
    }

    public StateClickDown(RectTransform stateTransform)
    {
        this.StateTransform = stateTransform;
    }

    public override IEnumerator Update(StateMashineTutorial stateMashine)
    {
        this.initPause();
        float time = Time.timeSinceLevelLoad;
        float elapsedTime = 0;
        Vector2 initPos = StateTransform.localPosition;
        Vector2 endPos = initPos + new Vector2(-20, 0);

        float transitionDuration = 0.2f;

        // The loop ends on the frame where progress reaches 1.
        while (elapsedTime < 1)
        {
            if (!isPaused(stateMashine))
            {
                // Progress is unpaused seconds divided by 0.2; for example, 0.1 s in with no pause
                // gives 0.5, which places the object 10 units left. Vector2.Lerp clamps any value
                // past 1 on the last frame.
                elapsedTime = (Time.timeSinceLevelLoad - time - pauseTime) / transitionDuration;

                StateTransform.localPosition = Vector2.Lerp(initPos, endPos, elapsedTime);
                StateTransform.localScale = Vector2.Lerp(new Vector2(1.8f, 1.7f), new Vector2(1.65f, 1.55f), elapsedTime);
            }
            yield return null;
        }
        stateMashine.NextStep();
    }
}
