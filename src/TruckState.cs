/// <summary>
/// What a truck is doing. Idle is a truck resting in its garage: City leaves it out of the active
/// trucks and the save.
/// </summary>
public enum TruckState { Idle, Waiting, MovingToSource, MovingToDestination, Leaving }
