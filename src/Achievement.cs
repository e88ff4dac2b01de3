/*
 * Serializable achievement record whose score tier sets its point reward.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Achievement
{
	public string name;
	
	public string description;
	
	public Score score;
	
	public List<AchievementCondition> conditions;
	
	public int GetScoreReward()
	{
		// The enum value times 10,000 gives the reward, so FiftyK (5) yields 50,000.
		return (int)score * 10000;
	}
	
	public enum Score
	{
		TenK = 1,
		TwentyK = 2,
		ThirtyK = 3,
		FiftyK = 5,
	}
}
