/*
 * Switches to the second supported language and back again, with PlayerPrefs pointed at a
 * temporary folder so the saved locale is written there.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
	[Fact]
	public void TextFollowsTheChosenLanguageAndAKeyWithNoTextComesBack()
	{
		string oldFolder = PlayerPrefs.folder;
		PlayerPrefs.folder = Directory.CreateTempSubdirectory().FullName;
		var manager = LocalizationManager.Instance;
		string english = manager.GetSupportedLanguages()[0];
		try
		{
			manager.SetLocale(manager.GetSupportedLanguages()[1]);
			Assert.Equal("Деньги", "money".Localize());
			Assert.Equal(manager.GetCurrentLocale(), PlayerPrefs.GetString("locale"));
			Assert.Equal("no_such_key", "no_such_key".Localize());
		}
		finally
		{
			// The finally block restores English and the folder even when an assertion fails.
			manager.SetLocale(english);
			PlayerPrefs.folder = oldFolder;
		}
		Assert.Equal("Money", "money".Localize());
	}
}
