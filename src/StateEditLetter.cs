/*
 * Tutorial step that passes the stored LetterObjectData to a caller-supplied action, waits one
 * frame, then advances the machine.
 */
using static Help;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class StateEditLetter : StateBasic
{
    public UnityAction<LetterObjectData> Action { get; set; }
    public LetterObjectData LetObjData { get; set; }


    public StateEditLetter(UnityAction<LetterObjectData> action, LetterObjectData letObjData)
    {
        Action = action;
        LetObjData = letObjData;
    }

    public override IEnumerator Update(StateMashineTutorial stateMashine)
    {
        // With a null Action nothing is done, and the step still advances after the frame.
        if (Action != null)
            Action(LetObjData);

        yield return null;
        stateMashine.NextStep();
    }
}
