/*
 * Tutorial step that runs a caller-supplied action once, waits one frame, then advances the
 * machine to its next step.
 */
using System.Collections;
using UnityEngine.Events;

public class StateAction : StateBasic
{
    public UnityAction Action { get; set; }

    public StateAction(UnityAction action)
    {
        this.Action = action;
    }

    public override IEnumerator Update(StateMashineTutorial stateMashine)
    {
        // A null Action is skipped, and the step still advances.
        if (Action != null)
            Action();

        yield return null;
        stateMashine.NextStep();
    }
}
