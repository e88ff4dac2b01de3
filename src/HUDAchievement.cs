/*
 * Fills an achievement cell's labels and badge, awards the achievement's score when asked, and
 * shows its description as a tooltip.
 */
using UnityEngine;

public class HUDAchievement : MonoBehaviour 
{
	public UILabel nameLabel;
	
	public UILabel descLabel;
	
	public UISprite badgeSprite;
	
	Achievement m_achievement;
	
	public AudioClip awardedsound;
	
	public void SetAchievement(Achievement achievement)
	{
		m_achievement = achievement;
		
		nameLabel.text = achievement.name;
		descLabel.text = achievement.description;	
		// The badge sprite is named after the tier, such as "FiftyK".
		badgeSprite.spriteName = achievement.score.ToString();
	}
	
	public void RewardAchievement()
	{
		GameManager.Singleton.AddScoreNow(m_achievement.GetScoreReward());
		
		NGUITools.PlaySound(awardedsound);
	}
	
	void OnTooltip(bool show)
	{
		if(show)
			UITooltip.ShowText(m_achievement.description);
		else 
			UITooltip.ShowText(null);		// hide 
	}
	
}
