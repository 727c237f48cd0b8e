/*
 * Holds one character's state and raises the exit event, then the enter event, on every change,
 * including a change to the same state.
 */
using UnityEngine;

public class CharacterStateMachine : MonoBehaviour {
    private CharacterState currentState;

    public event System.Action<CharacterState> OnEnterState;
    public event System.Action<CharacterState> OnExitState;

    public void SetState(CharacterState state) {
        // Because of this, ResetCurrentState cannot leave Dead either, and no events fire.
        if (currentState == CharacterState.Dead) { // you cannot wake the deceased
            return;
        }
        if (OnExitState != null) {
            OnExitState(currentState);
        }
        currentState = state;
        if (OnEnterState != null) {
            OnEnterState(currentState);
        }
    }

    public void ResetCurrentState() {
        SetState(CharacterState.Idle);
    }

    public CharacterState GetCurrentState() {
        return currentState;
    }
}
