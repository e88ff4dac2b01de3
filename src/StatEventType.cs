/// <summary>
/// The StatsManager figure an AchievementCondition reads.
/// </summary>
public enum StatEventType
{
	Flung,
	AirTime,
	Force,
	Highest,
	InAir,
	Rebound,
	Smashed
}

/// <summary>
/// How StatsManager.Compare sets a figure against an AchievementCondition's triggerAmount.
/// </summary>
public enum CompareType
{
	LessThan,
	MoreThan,
	EqualTo
}
