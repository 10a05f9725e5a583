/*
 * Runs a list of tutorial steps in order, one coroutine at a time. NextStep starts the step at
 * stage and increments stage, and each step calls NextStep when it finishes, so control chains
 * through the list until it runs out and isStarted becomes false. Steps are added with AddState
 * before StartMashine. Timed steps read IsPaused, and Continue both unpauses the machine and
 * raises OnContinue for steps waiting on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StateMashineTutorial : MonoBehaviour
{
    private int stage = 0;
    private List<StateBasic> stateList = new List<StateBasic>();
    public event UnityAction OnContinue;
    private bool isStarted = false;

    public bool IsPaused
    {
        get;
        set;
    }

    public bool IsStarted
    {
        get { return isStarted; }
    }

    public void Continue()
    {
        IsPaused = false;
        if (OnContinue != null)
            OnContinue();
    }

    public void InitList()
    {
        stateList.Clear();
        stage = 0;
        isStarted = false;
        IsPaused = false;
    }

    public void StartMashine()
    {
        isStarted = true;
        IsPaused = false;
        NextStep();
    }

    /// <summary>
    /// Stops the running step and empties the list; IsPaused is left as it was.
    /// </summary>
    public void Clear()
    {
        StopMashine();
        stateList.Clear();
        stage = 0;
    }

    public void NextStep()
    {
        if (stage < stateList.Count)
        {
            StartCoroutine(stateList[stage++].Update(this));
        }
        else
        {
            isStarted = false;
        }
    }

    public void StopMashine()
    {
        isStarted = false;
        // StopAllCoroutines halts the current step partway through, so its closing NextStep call
        // never happens.
        StopAllCoroutines();
    }

    public void AddState(StateBasic state)
    {
        stateList.Add(state);
    }


}
