/*
 * Tutorial step that activates Object and moves it last among its siblings, which draws it above
 * them in a UI hierarchy. It then advances on the next frame.
 */
using System;
using System.Collections;
using UnityEngine;

public class StateEnableOnTop : StateBasic
{
    public GameObject Object
    {
        get;
        set;
    }

    public StateEnableOnTop(GameObject o)
    {
        this.Object = o;
    }

    public override IEnumerator Update(StateMashineTutorial stateMashine)
    {
        Object.SetActive(true);
        // Object must carry a RectTransform.
        RectTransform rt = Object.GetComponent<RectTransform>();
        rt.SetAsLastSibling();
        yield return null;
        stateMashine.NextStep();
    }
}
