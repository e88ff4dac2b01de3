/*
 * Tests the stats that drive achievements, by recording events straight into StatsManager after
 * Init and then checking them with ValidateAchievemnt. Meets wraps a single House condition, so
 * each figure can be tried against its exact value and its neighbours under every comparison.
 */
using UnityEngine;
using Xunit;

public class StatsTests
{
	[Fact]
	public void InitSetsUpEveryVulnerableClassOfTheGame()
	{
		using (Play play = new Play()) {
			// Init alone registers ten types, and each one prints a zero flung count.
			StatsManager.Init();
			StatsManager.PrintStats();
			string stats = play.Output();
			foreach (string type in new[] { "BaseObject", "SplitObject", "House", "Church", "Trailer", "TreeObject", "Car", "Cow", "Lamp", "FragileObject" })
				Assert.Contains("There were 0 flung " + type + "\n", stats);
		}
	}

	[Theory]
	[InlineData(StatEventType.Flung, 2)]
	[InlineData(StatEventType.InAir, 1)]
	[InlineData(StatEventType.Smashed, 1)]
	[InlineData(StatEventType.Force, 36)]
	[InlineData(StatEventType.Rebound, 1)]
	[InlineData(StatEventType.AirTime, 3)]
	[InlineData(StatEventType.Highest, 12)]
	public void ValidateReadsEachRecordedFigure(StatEventType eventType, int figure)
	{
		using (new Play()) {
			StatsManager.Init();
			House house = Play.Get<House>("House");
			// Worked figures for the house: two flings make Flung 2, one landing leaves 1 in the
			// air, that landing at force 36 counts as one smash, and a height of 12.9 is kept as
			// 12. The cow's fling does not add to the house.
			StatsManager.ObjectFlung(house);
			StatsManager.ObjectLanded(house, 36f, true);
			StatsManager.ObjectFlung(house);
			StatsManager.ObjectRebound(house, 1);
			StatsManager.RecordAirTime(house, 3f);
			StatsManager.ObjectReachedHeight(house, 12.9f);
			StatsManager.ObjectFlung(Play.Get<Cow>("Cow"));

			Assert.True(Meets(eventType, figure, CompareType.EqualTo));
			Assert.False(Meets(eventType, figure + 1, CompareType.EqualTo));
			// MoreThan and LessThan pass at the exact figure, so they act as at-least and at-most.
			Assert.True(Meets(eventType, figure, CompareType.MoreThan));
			Assert.False(Meets(eventType, figure + 1, CompareType.MoreThan));
			Assert.True(Meets(eventType, figure, CompareType.LessThan));
			Assert.False(Meets(eventType, figure - 1, CompareType.LessThan));
		}
	}

	[Fact]
	public void AllConditionsMustPassAndTypesAreKeptApart()
	{
		using (new Play()) {
			StatsManager.Init();
			StatsManager.ObjectFlung(Play.Get<Cow>("Cow"));
			Achievement both = new Achievement { name = "both", conditions = new System.Collections.Generic.List<AchievementCondition> {
				new AchievementCondition { objType = "Cow", eventType = StatEventType.Flung, triggerAmount = 1, compareType = CompareType.EqualTo },
				new AchievementCondition { objType = "House", eventType = StatEventType.Flung, triggerAmount = 1, compareType = CompareType.EqualTo } } };
			// Only the cow was flung, so the house condition fails the pair; once it is removed,
			// the cow condition passes alone.
			Assert.False(StatsManager.ValidateAchievemnt(both));
			both.conditions.RemoveAt(1);
			Assert.True(StatsManager.ValidateAchievemnt(both));
		}
	}

	/// <summary>
	/// Builds a one-condition House achievement, so its result depends on that condition alone.
	/// </summary>
	static bool Meets(StatEventType eventType, int amount, CompareType compare)
	{
		return StatsManager.ValidateAchievemnt(new Achievement { name = "test", conditions = new System.Collections.Generic.List<AchievementCondition> {
			new AchievementCondition { objType = "House", eventType = eventType, triggerAmount = amount, compareType = compare } } });
	}
}
