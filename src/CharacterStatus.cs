/// <summary>
/// Чем занят сотрудник, как его показывают списки персонала (CharacterHelper).
/// </summary>
public enum CharacterStatus { FREE, FIGHTING, RESTING, HEALING, TRAINING, PRODUCING, SELLING }
