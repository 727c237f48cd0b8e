/// <summary>
/// Kind of a truck; the navigation bar shows each kind with its own marker.
/// </summary>
public enum TruckType { DELIVERY, POLICE, OFFENDER }
