/*
 * Runs the end-of-game screen: Show activates the panel, builds a cell for each achievement
 * StatsManager validates, then starts a timed sequence. It reveals the backdrop, counts the score
 * up over three seconds while lighting stars at thresholds, then shows the achievement table and
 * springs its panel up 32 units per cell. Finally it shows the restart button and calls
 * GameManager.EndGame.
 */
using UnityEngine;
using System.Collections;

public class HUDEndGamePanel : MonoBehaviour 
{
	public GameObject m_score;
	
	public GameObject m_restartButton;
	
	public GameObject m_backDrop;
	
	public GameObject m_star1;
	public GameObject m_star2;
	public GameObject m_star3;
	
	public UITable m_achievementsTable;
	
	public GameObject m_acheivementTemplate;
	
	public AudioClip chingSound;
	
	public System.Collections.Generic.List<Achievement> m_achievements;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public void Show()
	{
		NGUITools.SetActiveSelf(gameObject, true);
		
		// create achievement cells
		PopulateAchievements();
		
		StartCoroutine( ShowPanelSequence() );
	}
	
	IEnumerator ShowPanelSequence()
	{
		// bring up back drop
		yield return new WaitForSeconds(1);
		NGUITools.SetActive(m_backDrop, true);
		yield return new WaitForSeconds(0.3f);
		
		// show score 
		NGUITools.SetActive(m_score, true);
		StartCoroutine( ScoreCountUp(3) );
		// Waits a little longer than the three-second count so the score finishes before the
		// achievements appear.
		yield return new WaitForSeconds(3.2f);
		NGUITools.SetActive(m_achievementsTable.gameObject, true);
		Transform achPanel = m_achievementsTable.transform.parent;
		// scroll the panel up once for each achievement
		for(int i = 0; i < m_achievementsTable.transform.childCount; ++i)
		{
			yield return new WaitForSeconds(0.8f);
			// Each step targets 32 units above the panel's current position, one row per
			// achievement.
			SpringPanel.Begin(achPanel.gameObject, achPanel.localPosition - Vector3.up * 32f, 20);
		}
		
		// bring up restart button
		NGUITools.SetActive(m_restartButton, true);
		yield return new WaitForSeconds(0.8f);
		GameManager.Singleton.EndGame();
		
		m_achievementsTable.direction = UITable.Direction.Down;
		m_achievementsTable.reverseSort = true;
		m_achievementsTable.Reposition();
		m_achievementsTable.transform.localPosition += Vector3.up*32f * m_achievementsTable.transform.childCount;
	}
	
	IEnumerator ScoreCountUp(float timeToTake)
	{
		int endScore = GameManager.Singleton.GetScore();
		int curScore = 0;
		
		while(curScore < endScore)
		{
			// Adds the per-frame share of the total: 30,000 over 3 seconds at 0.02 s per frame
			// adds 200 a frame; Max keeps the count moving by at least 1.
			curScore += Mathf.Max(1, (int)(endScore / timeToTake * Time.deltaTime));
			m_score.GetComponent<UILabel>().text = (curScore).ToString("n0");
			
			CheckStars(curScore);
			NGUITools.PlaySound(chingSound,0.5f);
			
			yield return null;
		}
		
		// The last step can overshoot, so the exact final score is written afterwards.
		m_score.GetComponent<UILabel>().text = (endScore).ToString("n0");
		iTween.PunchScale( m_score.gameObject, Vector3.one * 4, 0.7f );
	}
	
	void CheckStars(int curScore)
	{
		// Thresholds are cumulative, so 120,000 shows the first two stars.
		if(curScore > 50000) {
			NGUITools.SetActive(m_star1, true);
		}
		if(curScore > 100000) {
			NGUITools.SetActive(m_star2, true);
		}
		if(curScore > 150000) {
			NGUITools.SetActive(m_star3, true);
		}
	}
	
	public void UpdateEndGameScore(int score)
	{
		// animate claiming e/n bonus
		iTween.PunchScale( m_score.gameObject, Vector3.one * 4, 0.7f );
		m_score.GetComponent<UILabel>().text = score.ToString("n0");
		
		CheckStars(score);
	}
	
	void PopulateAchievements()
	{
		float delay = 0.5f;
		int count = 0;
		foreach(Achievement achievement in m_achievements)
		{
			if(StatsManager.ValidateAchievemnt(achievement)) 
			{
				// create a cell using achi template
				GameObject achCell = NGUITools.AddChild(m_achievementsTable.gameObject, m_acheivementTemplate);
				// Appends a running index so each cell has a distinct name, which the sorted table
				// uses for ordering.
				achCell.name += count++;
				achCell.GetComponent<HUDAchievement>().SetAchievement(achievement);
				
				// stagger the animation delays
				achCell.GetComponent<TweenScale>().delay = delay += 0.4f;
				// Each cell adds 0.4 s twice, so the first cell's scale and colour tweens start at
				// 0.9 and 1.3 s, and the second's at 1.7 and 2.1 s.
				achCell.GetComponent<TweenColor>().delay = delay += 0.4f;
			}
		}
		
		m_achievementsTable.direction = UITable.Direction.Up;
		m_achievementsTable.sorted = true;
		m_achievementsTable.Reposition();
		
		// Runs on this panel while the table is inactive, and at the end of the frame zeroes each
		// cell's scale so the cells start hidden.
		StartCoroutine( HideAchievemnt() );
		
		NGUITools.SetActive(m_achievementsTable.gameObject, false);
	}
	
	IEnumerator HideAchievemnt()
	{
		yield return new WaitForEndOfFrame();
		foreach(Transform tranny in m_achievementsTable.transform) {
			tranny.localScale = Vector3.zero;
		}
		
		
	}
	
	public void Hide()
	{
		NGUITools.SetActiveSelf(gameObject, false);
	}
}
