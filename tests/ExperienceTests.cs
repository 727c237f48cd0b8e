/*
 * Tests ExperiencedProperty on its own, with no game running.
 */
using Xunit;

public class ExperienceTests
{
	[Fact]
	public void LevelUpNeedsAGrowingCapResetsExperienceAndStopsAtMaxLevel()
	{
		var property = new ExperiencedProperty {
			experienced = true, maxLevel = 2, initialValue = 10, levelUpStatsGrow = 1.2f, rounding = 1, initialLevelExperienceCap = 100
		};

		Assert.False(property.AddExp(99));
		Assert.True(property.AddExp(1));
		Assert.Equal(0f, property.experience);
		Assert.Equal(12f, property.currentValue);
		// The second cap is 120, so 119 points fall short, and one more point lifts the value to
		// 12 × 1.2 = 14.4.
		Assert.False(property.AddExp(119));
		Assert.True(property.AddExp(1));
		Assert.Equal(14.4f, property.currentValue, 3);
		Assert.False(property.AddExp(1000));
		Assert.Equal(2, property.currentLevel);
	}

	[Fact]
	public void PropertyWithoutExperienceNeverLevels()
	{
		var property = new ExperiencedProperty { experienced = false, maxLevel = 5, initialValue = 7.25f, levelUpStatsGrow = 2, initialLevelExperienceCap = 1 };

		Assert.False(property.AddExp(100));
		Assert.Equal(0, property.currentLevel);
		// Without experience the value keeps its start, rounded: 7.25 reads 7.
		Assert.Equal(7f, property.currentValue);
	}
}
