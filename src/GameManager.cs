/*
 * Runs a round of tornado placement, with its state shared through static fields. StartPlaying
 * sets the Playing state, builds the placement cursor and starts a score flush every 0.2 s. While
 * Playing, Update polls ProcessInput, which turns a press, drag and release on the terrain into a
 * tornado. Each tornado reports back through TornadoEnd; when none are active and none are left,
 * the game becomes GameOverWin and the end screen shows two seconds later. EndGame saves the high
 * score and submits the totals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	protected static GameManager	m_singleton;
	public GameObject terrain;
	public int tornadoCount = 5;
	
	private int playerScore = 0;
	/// <summary>
	/// Points from AddScore wait here until UpdateScore moves them into playerScore.
	/// </summary>
	private int playerScoreBuffer = 0;
	
	public GameObject tornadoPrefab;
	public GameObject placementCursorPrefab;
	private Transform placementCursor;
	private Transform placementCursorArrow;
	
	public CameraControl cameraMan;

	public HUD m_hud;
	
	public AudioManager m_audioManager;
		
	int activeTornadoCount = 0;

	float m_lastTornadoPlaceTime = 0f;
	public float m_tornadoPlaceCoolDown = 0f;
	
	Vector3 m_mouseHitPoint;
	bool m_mousePressedDown = false;
	
	/// <summary>
	/// This is static, so it survives the scene reload in Restart, and the tutorial appears only in
	/// the first round.
	/// </summary>
	static private bool m_showTutorial = true;
	public static GameManager Singleton { get { return m_singleton; } }
	
	void Awake()
	{
		m_singleton = this;
	}

	public static int HiScore {
		get 	{
			return PlayerPrefs.HasKey("highscore") ? PlayerPrefs.GetInt("highscore") : 0;
		}
		set {
			Debug.Log("setting Hi Score to "+value);
			PlayerPrefs.SetInt("highscore", value);
			}
		}
	
	static int m_lastScore = 0;
	public static int LastScore { get { return m_lastScore; } }

	public static bool ShowTutorial { get { return m_showTutorial; } set { m_showTutorial = value; } }
		
	public enum GameState
	{
		Titles = 0,
		Playing,
		GameOverWin,
		GameOverLose,
		MAX
	}
	static GameState  m_gameState;
	public static GameState CurrentGameState { get { return m_gameState; } set { m_gameState = value;}}
	
	// Use this for initialization
	void Start ()
	{
		m_audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
		
		playerScore = 0;
		m_hud.UpdateScoreDisplay(playerScore);
		UpdateTornadoCount();

		StatsManager.Init(); 
		KongAPI.Init();
	}
	
	protected void CreatePlacementHelpers()
	{
		// ProcessInput uses both transforms, so this must run first; StartPlaying calls it before
		// any input is polled.
		placementCursor = ((GameObject)Instantiate(placementCursorPrefab)).transform;
		placementCursorArrow = placementCursor.FindChild("Arrow");
		placementCursorArrow.gameObject.SetActive(false);
	}
	
	public void StartPlaying()
	{
		m_gameState = GameState.Playing;
		
		
		CreatePlacementHelpers();
		m_hud.ShowGameHUD();
		
	
		m_audioManager.PlaySiren();
		
		InvokeRepeating("UpdateScore", 0f, 0.2f);
		
		if (ShowTutorial)
		{
			m_hud.ShowTutorial();
			ShowTutorial = false;
		}
	}
	
	private void UpdateTornadoCount()
	{
		m_hud.UpdateTornadoCountDisplay(tornadoCount);	
	}
	
	
	public float GetTerrainHeight(Vector3 position)
	{		
		RaycastHit hit;
		// Straight down onto the terrain's collider; with no hit the height is 0.
		if (terrain.collider.Raycast(new Ray(position + Vector3.up * 1000f, Vector3.down), out hit, 2000f))
		{
			return hit.point.y;
		}
		return 0f; 
	}
	
	public void ProcessInput()
	{
		RaycastHit hit;
		Vector3 inputVector;

		inputVector = Input.mousePosition;
		
		// With no tornadoes in hand, the cursor hides and the rest of the input handling is
		// skipped.
		if (tornadoCount < 1)
		{
			placementCursor.gameObject.SetActive(false);
			return;
		}
		else
		{
			placementCursor.gameObject.SetActive(true);
		}
		
		if (Physics.Raycast(Camera.main.ScreenPointToRay(inputVector), out hit, 9000f,  1 << LayerMask.NameToLayer("Terrain") ))
		{
			Debug.DrawLine(Camera.main.transform.position, hit.point, Color.red);
			// A press starts a drag only once the cooldown since the last placement has passed.
			// That press fixes the anchor point, and later frames only turn the arrow toward the
			// current hit.
			if (m_mousePressedDown == false) {
				placementCursor.position = hit.point + Vector3.up * 0.4f;
				if (m_hud.MouseIsPressed && (m_lastTornadoPlaceTime + m_tornadoPlaceCoolDown) < Time.time)
				{
					m_mousePressedDown = true;
					m_mouseHitPoint = hit.point;
					placementCursorArrow.gameObject.SetActive(true);
				}
			}
			else  {
				Debug.DrawRay(m_mouseHitPoint, hit.point - m_mouseHitPoint);
				if (m_hud.MouseIsPressed)
				{

						placementCursorArrow.rotation = GraphicsUtility.GetYRotFromVec(hit.point - m_mouseHitPoint);

				}
			}
		}
		
		// Release spawns the tornado at the anchor, facing the arrow's yaw, and the stored time
		// restarts the cooldown.
		if (m_mousePressedDown && m_hud.MouseIsPressed == false) {

			m_lastTornadoPlaceTime = Time.time;
			
			SpawnTornado(m_mouseHitPoint, placementCursorArrow.rotation.eulerAngles.y);
			m_mousePressedDown = false;
			placementCursorArrow.gameObject.SetActive(false);
		}
		

	}
	
	public void AddScore(int howMuch, GameObject obj = null)
	{
		// Volume scales with the points: 500 points plays at 0.5 and 1000 points at 1.
		m_audioManager.PlayChing(howMuch / 1000f);
		playerScoreBuffer += howMuch;
		
		m_hud.SpawnScoreText(howMuch, (obj == null)?Vector3.zero : obj.transform.position );
	}
	
	public void AddScoreNow(int howMuch)
	{
		playerScore += howMuch;
		m_hud.UpdateScoreDisplay(playerScore);	
	}
	
	void UpdateScore()
	{
		if (playerScoreBuffer > 0) {
		
		// This fires only on the flush that crosses 50000. A score of 49800 with 300 buffered
		// earns the extra tornado, and later flushes never do.
		if (playerScore < 50000 && (playerScore + playerScoreBuffer >= 50000))
		{
			ActivateTornadoBonus();
		}
		
		playerScore += playerScoreBuffer;
		
		playerScoreBuffer = 0;
		
		m_hud.UpdateScoreDisplay(playerScore);
		}
	}
	
	public int GetScore()
	{
		return playerScore;
	}
	
	void  ActivateTornadoBonus()
	{
		m_hud.BonusText("EXTRA WIND!", Color.yellow, 2f);
		tornadoCount++;
		UpdateTornadoCount();
	}
	
	void Update()
	{
		if (m_gameState != GameState.Playing)
			return;

		if (Input.GetKeyDown(KeyCode.R))
		{	
			Restart();
		}
		
		if (m_gameState == GameState.Playing)
		{			
			ProcessInput();
		}			
		
	}
	
	public void SpawnTornado(Vector3 pos, float angle = 0)
	{
		// check if there are still tornadoes available
		if (tornadoCount > 0)
		{
		Instantiate(tornadoPrefab, pos, Quaternion.Euler(0f,angle,0f));
		tornadoCount--;
		activeTornadoCount++;
		UpdateTornadoCount();
		}
	}
	
	public void TornadoEnd()
	{	
		--activeTornadoCount;
		// The round ends when the last active tornado finishes and none are left to place. The
		// pending buffer is flushed first so that the final score is complete.
		if(activeTornadoCount < 1 && tornadoCount < 1)
		{
			
			CancelInvoke("UpdateScore");
			UpdateScore();

			StatsManager.PrintStats();

			StartCoroutine(WaitThenExecute(2f, m_hud.ShowEndGame));
			CurrentGameState = GameState.GameOverWin;
			GameObject.Find("-Titles").GetComponent<TitlesManager>().StartGoodWeather(); 
		}
	}
	
	private delegate void WaitCallback();
	
	private IEnumerator WaitThenExecute(float waitTime, WaitCallback callback)
	{
		yield return new WaitForSeconds(waitTime);
		callback();
	}

	public void Restart()
	{
		m_gameState = GameState.Playing;
		// Reloads scene 0; static fields such as m_gameState keep their values across the reload.
		Application.LoadLevel(0);
	}
	
	public void EndGame()
	{
		// The stored high score changes only when it is beaten, while LastScore always takes this
		// round's score.
		if (playerScore > HiScore)
		{
			HiScore = playerScore;
		}
		m_lastScore = playerScore;
		KongAPI.SubmitScore("HiScore", playerScore);
		
		StatsManager.SendStatsToKong();
	}
	
}
