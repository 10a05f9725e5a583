/*
 * Tutorial step that reparents StateTransform under Parent, waits one frame, then advances the
 * machine.
 */
using System.Collections;
using UnityEngine;

public class StateChangeParent : StateBasic
{
    public RectTransform StateTransform
    {
        get;
        set;
    }

    public RectTransform Parent
    {
        get;
        set;
    }

    public StateChangeParent(RectTransform stateTransform, RectTransform parent)
    {
        this.StateTransform = stateTransform;
        this.Parent = parent;
    }

    public override IEnumerator Update(StateMashineTutorial stateMashine)
    {
        // SetParent with one argument keeps the world position, so the object does not visibly
        // jump when it is reparented.
        StateTransform.SetParent(Parent);
        yield return null;
        stateMashine.NextStep();
    }
}
