/*
 * Holds the current state and one previous state. ChangeState shifts current into previous.
 * Restoring copies previous back without clearing it, and previous starts as default(T).
 */
using System;
using UnityEngine;

[System.Serializable]
public class StateMachine<T> where T : struct, IComparable, IConvertible, IFormattable
{
    public T CurrentState { get; protected set; }
    public T PreviousState { get; protected set; }

    public StateMachine(T current)
    {
        CurrentState = current;
    }

    public virtual void ChangeState(T newState)
    {
        PreviousState = CurrentState;
        CurrentState = newState;
    }

    public virtual void RestorePreviousState()
    {
        CurrentState = PreviousState;
    }
}
