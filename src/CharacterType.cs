/// <summary>
/// Вид персонажа: горожанин, сотрудник или наркоман.
/// </summary>
public enum CharacterType { Citizen, Employee, Junkie }
