/*
 * A generic finite state machine that passes Enter, Execute and Exit calls to the current State
 * for one entity. Update runs the current state on each call and does nothing before the first
 * ChangeState.
 */
using System;
using UnityEngine;

public sealed class FSM<T>
    where T : new() {

    T entity;

    public State<T> CurrentState { get; set; }
    public State<T> PreviousState { get; set; }

    State<T> currentState;
    State<T> previousState;

    public FSM (T entity) {
        this.entity = entity;
    }

    public void SetEntity (T entity) {
        this.entity = entity;
    }

    public void Update () {
        if (currentState != null)
            currentState.Execute (entity);
    }

    public void ChangeState (State<T> newState) {
        if (newState == null)
            throw new System.Exception ("FSM<T>.ChangeState( State<T> newState ): newState is null.");

        // Stored before the exit so RevertToPreviousState can go back; with no earlier state it
        // passes null, which throws.
        previousState = currentState;

        if (currentState != null)
            currentState.Exit (entity);

        currentState = newState;
        currentState.Enter (entity);
        // The new state also executes once right away, not only on the next Update.
        currentState.Execute (entity);
    }

    public void RevertToPreviousState () {
        ChangeState (previousState);
    }

    public bool IsInState (State<T> state) {
        return (currentState == state);
    }

}

public class State<T> {
    protected State () {
    }

    public virtual void Enter (T entity) {
        Debug.Log ("Enter " + this.GetType ());
    }

    public virtual void Execute (T entity) {

    }

    public virtual void Exit (T entity) {
        Debug.Log ("Exit" + this.GetType ());
    }
}
