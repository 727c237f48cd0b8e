/// <summary>
/// Состояние персонажа в CharacterStateMachine.
/// </summary>
public enum CharacterState { Idle, Walking, Working, Storing, Relaxing, Healing, Training, Fighting, Dead }
