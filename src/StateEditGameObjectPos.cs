/*
 * Tutorial step that hands the stored GameObject and position to a caller-supplied action, so the
 * caller decides how to apply them. It then waits one frame and advances.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class StateEditGameObjectPos : StateBasic
{
    public UnityAction<GameObject, Vector2> Action { get; set; }
    public GameObject Object { get; set; }
    public Vector2 Position { get; set; }

    public StateEditGameObjectPos(UnityAction<GameObject, Vector2> action, GameObject o, Vector2 position)
    {
        this.Action = action;
        this.Object = o;
        this.Position = position;
    }

    public override IEnumerator Update(StateMashineTutorial stateMashine)
    {
        // The properties are read when the step runs, so changes made after construction take
        // effect.
        if (Action != null)
            Action(Object, Position);

        yield return null;
        stateMashine.NextStep();
    }
}
