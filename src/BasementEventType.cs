/// <summary>
/// Преступления, которые считает StatisticsTracker и за которые даётся срок (GameSettings.crimeSentences).
/// </summary>
public enum BasementEventType { IllegalLandOccupation, DrugSell, CopInjury }
