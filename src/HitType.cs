/// <summary>
/// Вид удара в драке.
/// </summary>
public enum HitType { Kick }
