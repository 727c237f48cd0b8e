/// <summary>
/// Важность уведомления; NotificationStyleDesc задаёт цвета для каждой.
/// </summary>
public enum NotificationStyle { Info, Warning, Alert }
