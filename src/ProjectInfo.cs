/// <summary>
/// Версия сборки: сохранения других версий не загружаются (PersistanceManager).
/// </summary>
public static class ProjectInfo
{
	public const string Version = "1.0.0";
}
