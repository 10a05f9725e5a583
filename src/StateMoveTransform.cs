/*
 * Tutorial step that slides StateTransform from StartPos to EndPos at TransitionSpeed units per
 * second of unpaused time, then advances the machine. One constructor fixes the start position,
 * while the other takes the object's position at the moment the step begins.
 */
using System.Collections;
using UnityEngine;

public class StateMoveTransform : StateBasic
{
    /// <summary>
    /// True for the three-argument constructor; the start is then read when the step runs, not at
    /// construction.
    /// </summary>
    private bool fromCurrentPosition;

    public Vector2 StartPos
    {
        get;
        set;
    }

    public Vector2 EndPos
    {
        get;
        set;
    }

    public float TransitionSpeed
    {
        get;
        set;
    }

    public RectTransform StateTransform
    {
        get;
        set;
    }

    public StateMoveTransform(Vector2 startPos, Vector2 endPos, float transitionSpeed, RectTransform stateTransform)
    {
        this.StartPos = startPos;
        this.EndPos = endPos;
        this.TransitionSpeed = transitionSpeed;
        this.StateTransform = stateTransform;
        fromCurrentPosition = false;
    }

    public StateMoveTransform(Vector2 endPos, float transitionSpeed, RectTransform stateTransform)
    {
        this.EndPos = endPos;
        this.TransitionSpeed = transitionSpeed;
        this.StateTransform = stateTransform;
        fromCurrentPosition = true;
    }

    public override IEnumerator Update(StateMashineTutorial stateMashine)
    {
        this.initPause();
        if (fromCurrentPosition)
        {
            StartPos = StateTransform.localPosition;
        }
        float time = Time.timeSinceLevelLoad;
        float elapsedTime = 0;
        float distance = Vector3.Distance(StartPos, EndPos);
        // Duration is distance divided by speed; for example, (0,0) to (300,400) at 250 per second
        // gives 500 / 250 = 2 s.
        float transitionDuration = distance / TransitionSpeed;

        while (elapsedTime < 1)
        {
            if (!isPaused(stateMashine))
            {
                // When start and end coincide the duration is 0, so progress goes straight to 1
                // instead of dividing by zero.
                elapsedTime = transitionDuration > 0 ? (Time.timeSinceLevelLoad - time - pauseTime) / transitionDuration : 1;

                StateTransform.localPosition = Vector2.Lerp(StartPos, EndPos, elapsedTime);
            }
            yield return null;
        }
        stateMashine.NextStep();
    }
}
