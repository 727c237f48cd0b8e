public static class LocalizationExtensions
{
	/// <summary>
	/// The text of this key in the current language; a key with no text comes back unchanged.
	/// </summary>
	public static string Localize(this string key)
	{
		return LocalizationManager.Instance.GetText(key);
	}
}
