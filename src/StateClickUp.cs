/*
 * Reverse of the press animation: over 0.2 s of unpaused time, StateTransform moves from 20 units
 * left of its entry position back to that position. Meanwhile its scale grows from (1.65, 1.55) to
 * (1.8, 1.7), and then the machine advances.
 */
using UnityEngine;
using System.Collections;

public class StateClickUp : StateBasic
{
    public RectTransform StateTransform
    {
        get;
        set;
    }

    public StateClickUp(RectTransform stateTransform)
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

        while (elapsedTime < 1)
        {
            if (!isPaused(stateMashine))
            {
                // Time spent paused is subtracted, so a pause freezes the animation instead of
                // skipping part of it.
                elapsedTime = (Time.timeSinceLevelLoad - time - pauseTime) / transitionDuration;

                // At progress 0 the object sits 20 units left of where it was when the step began,
                // then slides back.
                StateTransform.localPosition = Vector2.Lerp(endPos, initPos, elapsedTime);
                StateTransform.localScale = Vector2.Lerp(new Vector2(1.65f, 1.55f), new Vector2(1.8f, 1.7f), elapsedTime);
            }
            yield return null;
        }
        stateMashine.NextStep();
    }
}
