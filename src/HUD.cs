/*
 * Controls the in-game NGUI overlay, showing and hiding the score, tornado and restart widgets
 * together with the floating-text manager. As NGUI's fall-through object it receives clicks, keys,
 * scrolls and presses that no collider takes, and uses them to skip the titles, scroll the camera
 * and track the left mouse button. Score, tornado and bonus displays are updated with scale
 * punches, and ShowEndGame animates the widgets out before the end panel appears.
 */
using UnityEngine;
using System.Collections;

public class HUD : MonoBehaviour
{
	// inspector
	public GameObject m_restartBut;
	public UILabel m_score;
	public UILabel m_hiscore;
	public UILabel m_tornadoCount;
	public UISprite m_tornadoIcon;
	public UILabel m_bonusText;
	public HUDEndGamePanel m_endGamePanel;
	public GameObject m_tutPanels;
	public HUDFloatingTextManager m_floatTextManager;
	
	// members
	TitlesManager m_titles;
	bool m_mousePressed = false;
	Vector3 m_bonusScale;
	
	// Use this for initialization
	public void Start ()
	{
		// Captured before anything tweens the label, because SpawnCentralText starts it at zero
		// scale and grows it back to this value.
		m_bonusScale = m_bonusText.transform.localScale;
		HideGameHUD();
		m_endGamePanel.Hide();
		
		// find titles
		m_titles = (TitlesManager)FindObjectOfType(typeof(TitlesManager));
		
		// NGUI can't pass mouse input to non collidable objects, so we catch all input and repipe those the titles need using fallThrough
		UICamera.fallThrough = gameObject;
		
		// display last score on main screen
		m_hiscore.text = "LAST SCORE - " + GameManager.LastScore.ToString("n0");
	}
	
	// called when the screen recieves a click
	public void OnClick()
	{
		// NGUI reports the left mouse button as touch ID -1, so only left clicks skip to the end
		// of the titles.
		if(UICamera.currentTouchID == -1 && m_titles.isPlaying && GameManager.CurrentGameState == GameManager.GameState.Titles)
			m_titles.JumpToTitleEnd();
	}
	
	public void OnScroll(float delta)
	{
		GameManager.Singleton.cameraMan.Scroll(delta);
	}
	
	// called on keyboard events
	public void OnKey(KeyCode key)
	{
		if(m_titles.isPlaying && GameManager.CurrentGameState == GameManager.GameState.Titles)
			m_titles.JumpToTitleEnd();
	}
	
	
	// called when the mouse is pressed
	public bool MouseIsPressed 
	{
		get { return m_mousePressed; }
	}
	
	public void OnPress(bool isOver)
	{
		if(UICamera.currentTouchID == -1)
			m_mousePressed = isOver;
	}
	
	public void ShowGameHUD() 
	{
		NGUITools.SetActive(m_restartBut.gameObject, true);
		NGUITools.SetActive(m_score.gameObject, true);
		NGUITools.SetActive(m_hiscore.gameObject, true);
		NGUITools.SetActive(m_tornadoCount.gameObject, true); 
		NGUITools.SetActive(m_tornadoIcon.gameObject, true);
		
		m_floatTextManager.gameObject.SetActive(true);
		
		NGUITools.SetActive(m_bonusText.gameObject, false);
		
		enabled = true;
	}
	
	public void HideGameHUD(bool doanimate = false) 
	{
		// Without animation the widgets switch off at once; with it, each widget's
		// HUDAnimateOnEnable shrinks it and deactivates it once its tween ends.
		if(!doanimate) {
			NGUITools.SetActive(m_restartBut.gameObject, false);
			NGUITools.SetActive(m_score.gameObject, false);
			NGUITools.SetActive(m_hiscore.gameObject, false);
			NGUITools.SetActive(m_tornadoCount.gameObject, false); 
			NGUITools.SetActive(m_tornadoIcon.gameObject, false);
		}
		else {
			m_restartBut.GetComponent<HUDAnimateOnEnable>().Disable();
			m_score.GetComponent<HUDAnimateOnEnable>().Disable();
			m_hiscore.GetComponent<HUDAnimateOnEnable>().Disable();
			m_tornadoCount.GetComponent<HUDAnimateOnEnable>().Disable();
			m_tornadoIcon.GetComponent<HUDAnimateOnEnable>().Disable();
		}
		
		m_floatTextManager.gameObject.SetActive(false);
		
		NGUITools.SetActive(m_bonusText.gameObject, false);
		
		enabled = false;
	}
	
	public void UpdateScoreDisplay(int score)
	{
		// After a win, score changes are mirrored on the end-game panel.
		if(GameManager.CurrentGameState == GameManager.GameState.GameOverWin) 
		{
			m_endGamePanel.UpdateEndGameScore(score);
		}
		
		m_score.text = score.ToString("n0");
		// scale size of score
		float punch;
		// Bigger scores get a stronger punch: 12,500 exceeds 9,999 and punches by 4, while 250
		// punches by 2.
		if(score > 9999) {
			punch = 4;
		}
		else if(score > 999) {
			punch = 3;
		}
		else if(score > 99) {
			punch = 2;
		}
		else {
			punch = 1.2f;
		}
		iTween.PunchScale( m_score.gameObject, Vector3.one * punch, 0.5f );
	}
	
	public void ShowTutorial() 
	{
		NGUITools.SetActive(m_tutPanels, true);
	}
	
	public void HideTutorial()
	{
		NGUITools.SetActive(m_tutPanels, false);
	}
	
	public void SpawnScoreText(int score, Vector3 pos)
	{
		// spaen score text
		m_floatTextManager.SpawnScore(score, pos);
	}
	
	public void SpawnText(string text, Vector3 pos, Color col, float size = 1)
	{
		m_floatTextManager.SpawnText( text, pos, col, size);
	}
	
	public void BonusText(string text, Color col, float size = 1) 
	{
		// Stops any earlier SpawnCentralText run so that its pending deactivation cannot hide this
		// new bonus text early.
		StopAllCoroutines();
		StartCoroutine( SpawnCentralText(text, col, size));
	}
	
	public IEnumerator SpawnCentralText(string text, Color col, float size = 1) 
	{
		// animate in bonus text
		Vector3 scale = m_bonusScale;
		// Starts at zero scale and grows back to the stored size with an overshoot while fading to
		// transparent over two seconds.
		m_bonusText.transform.localScale = Vector3.zero;
		m_bonusText.text = text;
		m_bonusText.color = col;
		m_bonusText.gameObject.SetActive(true);
		TweenColor.Begin(m_bonusText.gameObject, 2, new Color(1, 1, 1, 0));
		TweenScale.Begin(m_bonusText.gameObject, 0.6f, scale).method = UITweener.Method.BackOut;
		yield return new WaitForSeconds(2f);
		m_bonusText.gameObject.SetActive(false);
	}
	
	public void UpdateTornadoCountDisplay(int count) 
	{
		m_tornadoCount.text = GameManager.Singleton.tornadoCount.ToString();
		
		// Nice little scale punch to make sure the player notices they have gained/used one.
		TweenScale scaler = m_tornadoCount.GetComponent<TweenScale>();
		// Resetting rewinds the tween so every change replays the punch from its start.
		scaler.Reset();
		scaler.Play( true );
	}
	
	public void ShowEndGame()
	{
		// The animated hide lets the widgets shrink out while the end panel runs its own timed
		// sequence.
		HideGameHUD(true);
		m_endGamePanel.Show();
	}
}
