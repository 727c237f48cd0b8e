/// <summary>
/// Кто владеет районом: игрок, полиция или никто.
/// </summary>
public enum DistrictAuthority { Player, Police, Neutral }
