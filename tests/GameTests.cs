/*
 * Plays the game from its intro through tornado drops, flinging, scoring, the end panel and a
 * restart, and asserts on scene objects, render settings and printed output. Every test opens its
 * own Play run, which resets the game's statics and uses its own prefs file, then drives time and
 * input with text commands. Timings add up inside a test, so each "wait" counts from the end of
 * the one before it. Play.StartPlaying is used to skip the intro, and PlayOneRound to get through
 * a full round.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The intro, play, tornadoes, props, score, the end of a game and a restart.</summary>
public class GameTests
{
	/// <summary>
	/// Looks the object up again on every read, so it finds the TitlesManager of the run that is
	/// live at that moment.
	/// </summary>
	static TitlesManager Titles { get { return Play.Get<TitlesManager>("-Titles"); } }

	[Fact]
	public void IntroTurnsTheWeatherBad()
	{
		using (Play play = new Play()) {
			TitlesManager titles = Titles;
			// One second in, the intro is still running: the camera has barely tilted, the logo is
			// still far above the screen, and the storm, advert button and lamp head have not yet
			// appeared.
			play.Run("wait 1");
			Assert.True(titles.isPlaying);
			Assert.InRange(Camera.main.transform.eulerAngles.x, 0.01f, 10);
			Assert.True(titles.m_logo.transform.localPosition.y > 500);
			Assert.False(titles.rain.activeSelf || titles.lightning.activeSelf || titles.m_adButt.activeSelf);
			Assert.Null(GameObject.Find("LampHead"));
			// At 10.5 s in total the intro has ended, so the camera has settled at a 30° pitch and
			// every bad-weather setting is in place.
			play.Run("wait 9.5");
			Assert.False(titles.isPlaying);
			Assert.Equal(30, Camera.main.transform.eulerAngles.x, 1);
			Assert.Equal(0.4f, titles.m_logo.transform.localPosition.y, 3);
			Assert.Equal(-0.3f, titles.m_button.transform.localPosition.y, 3);
			Assert.Equal(titles.badFogColor, RenderSettings.fogColor);
			Assert.Equal(titles.badFogDist, RenderSettings.fogEndDistance);
			Assert.Equal(titles.badAmbientColor, RenderSettings.ambientLight);
			Assert.Equal(titles.badBgColor, Camera.main.backgroundColor);
			Assert.Equal(titles.badLightColor, titles.mainLight.color);
			Assert.True(titles.rain.activeSelf && titles.lightning.activeSelf && titles.m_adButt.activeSelf);
			Assert.True(GameObject.Find("LampHead").renderer.enabled);
			Assert.Contains("sound: morning song", play.Output());
		}
	}

	[Theory]
	[InlineData("press", "release")]
	[InlineData("key Space")]
	public void ClickOrKeyDuringTheIntroSkipsToItsEnd(params string[] input)
	{
		using (Play play = new Play()) {
			TitlesManager titles = Titles;
			// Two seconds puts the input in the middle of the intro, while it is still playing.
			play.Run("wait 2");
			play.Run(input);
			Assert.False(titles.isPlaying);
			Assert.Equal(titles.badFogColor, RenderSettings.fogColor);
			Assert.Equal(0.4f, titles.m_logo.transform.localPosition.y, 3);
			Assert.True(titles.m_adButt.activeSelf && titles.lightning.activeSelf);
			Assert.False(titles.m_companyLogo.activeSelf);
			Assert.NotNull(GameObject.Find("LampHead"));
		}
	}

	[Fact]
	public void PlayFadesOutAndStartsTheGame()
	{
		using (Play play = new Play()) {
			// Half a second after Play the game is still in Titles and the camera fade is only
			// partly opaque; 0.6 s later, 1.1 s in all, it is Playing. StartPlaying waits 1.2 s,
			// which covers this.
			play.Run("wait 10", "send -Titles Play", "wait 0.5");
			Assert.Equal(GameManager.GameState.Titles, GameManager.CurrentGameState);
			Assert.InRange(GameObject.Find("iTween Camera Fade").renderer.material.color.a, 0.05f, 0.95f);
			Assert.True(Titles.m_logo.transform.localPosition.y > 1);
			play.Run("wait 0.6");
			Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentGameState);
			Assert.Null(GameObject.Find("TitlePanel"));
			Assert.Null(GameObject.Find("CompanyLogo"));	// it leaves with the titles
			Assert.NotNull(GameObject.Find("Score"));
			Assert.NotNull(GameObject.Find("TornadoCount"));
			Assert.NotNull(GameObject.Find("PlacementCursor(Clone)"));
			Assert.Contains("sound: siren", play.Output());
			Assert.NotNull(GameObject.Find("TutorialPanel"));
			// The tutorial panel stays up until HideTutorial is sent to the HUD.
			play.Run("send HUD HideTutorial");
			Assert.Null(GameObject.Find("TutorialPanel"));
		}
	}

	[Fact]
	public void PressDragAndReleaseDropsATornadoWhereTheRayMeetsTheTerrain()
	{
		using (Play play = new Play()) {
			play.StartPlaying();
			// On press the placement cursor shows at a height of 0.4. Dragging 50 px to the right
			// before release sets the tornado's heading to 90°, and the tornado is dropped at the
			// cursor's x and z on the ground.
			play.Run("mouse 480 300", "press");
			Vector3 cursor = GameObject.Find("PlacementCursor(Clone)").transform.position;
			Assert.Equal(0.4f, cursor.y, 3);
			play.Run("mouse 530 300", "release");
			Transform tornado = GameObject.Find("Tornado(Clone)").transform;
			Assert.Equal(new Vector3(cursor.x, 0, cursor.z), tornado.position);
			Assert.Equal(90, tornado.eulerAngles.y, 0);
			// The count starts at 5 (see the bonus test), so one drop leaves "4".
			Assert.Equal("4", Play.Get<UILabel>("TornadoCount").text);
		}
	}

	[Fact]
	public void TornadoesWaitOutTheCooldownAndRunOut()
	{
		using (Play play = new Play()) {
			play.StartPlaying();
			GameManager game = GameManager.Singleton;
			// On the empty field beyond the town, so no bonus tornado comes.
			play.Drop(480, 454);
			// The second drop comes straight after the first and does nothing, because the
			// cooldown is still running, so the count stays at 4.
			play.Drop(410, 454);
			Assert.Equal(4, game.tornadoCount);
			play.Run("wait 1");
			play.Drop(410, 454);
			Assert.Equal(3, game.tornadoCount);
			// With the count forced to 0, the next drop removes the cursor and makes no tornado,
			// so only the two earlier tornadoes exist.
			game.tornadoCount = 0;
			play.Run("wait 1.1");
			play.Drop(480, 454);
			Assert.Null(GameObject.Find("PlacementCursor(Clone)"));
			Assert.Equal(2, Object.FindSceneObjectsOfType(typeof(TornadoLogic)).Length);
		}
	}

	[Fact]
	public void ATornadoWandersThenRisesFadesAndTellsTheGameItEnded()
	{
		using (Play play = new Play()) {
			play.StartPlaying();
			GameManager game = GameManager.Singleton;
			// A count of 1 makes this the last tornado, so its end also ends the game.
			game.tornadoCount = 1;
			game.SpawnTornado(new Vector3(0, 0, -60), 180);
			Transform tornado = GameObject.Find("Tornado(Clone)").transform;
			Assert.Contains("sound: whistle 1", play.Output());
			play.Run("wait 5");
			// After 5 s it has wandered 45 to 50.5 units from where it started, still on the
			// ground and within 30° of its 180° heading.
			Assert.InRange(Vector3.Distance(tornado.position, new Vector3(0, 0, -60)), 45, 50.5f);
			Assert.Equal(0, tornado.position.y);
			Assert.InRange(tornado.eulerAngles.y, 150, 210);
			play.Run("wait 6");
			Assert.True(tornado.position.y > 10);
			Assert.True(tornado.GetComponentInChildren<ParticleSystem>().emissionRate < 10);
			// Checked at 11 s: the tornado has risen and is fading, and no stats have been
			// printed, because stats are printed only once it has gone.
			Assert.DoesNotContain("Stats", play.Output());
			play.Run("wait 8");
			// Compares with == rather than Assert.Null, because UnityEngine.Object overloads == so
			// that a destroyed object equals null even though the reference is still set.
			Assert.True(tornado == null);
			Assert.Contains("---------Stats----------", play.Output());
			Assert.Equal(GameManager.GameState.GameOverWin, GameManager.CurrentGameState);
		}
	}

	[Fact]
	public void TheTwisterPullsInAndFlingsEachKindAsItsClassSays()
	{
		using (Play play = new Play()) {
			play.StartPlaying();
			House house = Play.Get<House>("House");
			Car car = Play.Get<Car>("Car");
			Cow cow = Play.Get<Cow>("Cow");
			Transform lamp = GameObject.Find("Lamp").transform;
			// Spawns one tornado on each of the house, car and cow, one six units to the right of
			// the lamp, and one at (10, 0, 0).
			foreach (Vector3 at in new[] { house.transform.position, car.transform.position, cow.transform.position, lamp.position + Vector3.right * 6, new Vector3(10, 0, 0) })
				GameManager.Singleton.SpawnTornado(at, 0);
			// The foundation is read before the wait, because once the house is flung the
			// foundation is detached and the house no longer holds it as a child.
			Transform foundation = house.stationaryObj;
			play.Run("wait 0.5");
			Assert.True(house.smoke == null);
			Assert.Null(foundation.parent);
			Assert.Same(house.splitMesh, house.GetComponent<MeshFilter>().mesh);
			Assert.True(house.transform.position.y > 0.5f);
			Assert.Null(car.GetComponent<MoveAlongPath>());
			Assert.Single(car.gameObject.GetComponentsInChildren<Collider>());
			Assert.False(cow.GetComponent<CowMovement>().enabled);
			Assert.Null(GameObject.Find("Fence"));
			Assert.NotNull(GameObject.Find("BrokenFence(Clone)"));
			play.Run("wait 2");
			Assert.Equal("EMISSION_OFF", house.renderer.material.shaderKeywords[0]);
			Assert.Null(GameObject.Find("LampHead"));
			// A dot product below 0.9998 means the lamp's up has tilted by more than about 1.15°
			// (acos 0.9998 ≈ 0.02 rad).
			Assert.True(Vector3.Dot(lamp.up, Vector3.up) < 0.9998f);
			Assert.Contains("sound: pain", play.Output());
			Assert.True(GameManager.Singleton.GetScore() >= 4 * 205 + 10);
		}
	}

	[Fact]
	public void HardLandingsSmashAndSoftOnesDoNot()
	{
		using (Play play = new Play()) {
			play.StartPlaying();
			BaseObject mailbox = Play.Get<BaseObject>("Mailbox");
			TreeObject tree = Play.Get<TreeObject>("Tree");
			// The mailbox is thrown up at 30 and the tree at 10; after 7 s the mailbox has smashed
			// into dust and rubble, while the tree landed softly and survives.
			mailbox.Fling();
			mailbox.rigidbody.velocity = Vector3.up * 30;
			tree.Fling();
			tree.rigidbody.velocity = Vector3.up * 10;
			play.Run("wait 7");
			Assert.True(mailbox == null);
			Assert.NotNull(GameObject.Find("DustPoof(Clone)"));
			Assert.NotNull(GameObject.Find("Rubble(Clone)"));
			Assert.True(tree != null);
			Assert.Equal(200 + 200 + 1000, GameManager.Singleton.GetScore());
			// A hard hit in the air smashes the one that breaks more easily.
			Trailer trailer = Play.Get<Trailer>("Trailer");
			Church church = Play.Get<Church>("Church");
			// The church's smash threshold is raised to 100, so when it falls 4 units onto the
			// trailer at 40 only the trailer breaks.
			church.smashedForce = 100;
			trailer.Fling();
			church.Fling();
			church.transform.position = trailer.transform.position + Vector3.up * 4;
			church.rigidbody.velocity = Vector3.down * 40;
			play.Run("wait 0.1");
			Assert.True(trailer == null);
			Assert.True(church != null);
		}
	}

	[Fact]
	public void ScoreIsBufferedPunchedFloatedAndGivesOneBonusTornado()
	{
		using (Play play = new Play()) {
			play.StartPlaying();
			GameManager game = GameManager.Singleton;
			UILabel score = Play.Get<UILabel>("Score");
			// The score label stays at "0" at first because points are buffered, while the
			// floating text shows the amount at once with a thousands separator.
			game.AddScore(49990, GameObject.Find("House"));
			Assert.Equal("0", score.text);
			UILabel floating = Play.Get<UILabel>("FloatingText(Clone)");
			Assert.Equal("49,990", floating.text);
			// Over the house, as the GUI camera sees the HUD.
			Assert.InRange(floating.transform.position.x, -0.5f, -0.4f);
			Assert.InRange(floating.transform.position.y, 0, 0.1f);
			play.Run("wait 0.2");
			Assert.Equal("49,990", score.text);
			Assert.NotNull(score.GetComponent<iTween>());
			// 49,990 is still short of 50,000, so the count stays at 5; the next 10 points reach
			// 50,000 and give the bonus, bringing it to 6.
			Assert.Equal(5, game.tornadoCount);
			game.AddScore(10);
			play.Run("wait 0.2");
			Assert.Equal("EXTRA WIND!", Play.Get<UILabel>("BonusText").text);
			Assert.Equal("6", Play.Get<UILabel>("TornadoCount").text);
			// Another 50,000 raises the score to 100,000 but gives no second bonus tornado.
			game.AddScore(50000);
			play.Run("wait 2.1");
			Assert.Equal(6, game.tornadoCount);
			Assert.Null(GameObject.Find("BonusText"));
			Assert.Null(GameObject.Find("FloatingText(Clone)"));
			// A second bonus text while the first still grows gets the full size and its own 2 seconds.
			game.m_hud.BonusText("ONE", Color.red);
			play.Run("wait 0.1");
			game.m_hud.BonusText("TWO", Color.red);
			play.Run("wait 1.95");
			UILabel bonus = Play.Get<UILabel>("BonusText");
			Assert.Equal("TWO", bonus.text);
			Assert.Equal(Vector3.one, bonus.transform.localScale);
		}
	}

	[Theory]
	[InlineData(99, 0.5f, 0.5f, 0.5f, 0.5f)]
	[InlineData(999, 1, 1, 1, 1)]
	[InlineData(9999, 2, 0, 1, 0)]
	[InlineData(10000, 3, 1, 0.92f, 0.016f)]
	public void FloatingScoreTextsTakeTheirSizeAndColourFromTheScore(int points, float size, float r, float g, float b)
	{
		using (Play play = new Play()) {
			play.StartPlaying();
			// The thresholds run as follows: 99 gives a 0.5-size grey, 999 a size-1 white, 9999 a
			// size-2 red, and 10000 a size-3 orange.
			Play.Get<HUDFloatingTextManager>("FloatingTextManager").SpawnScore(points, Vector3.zero);
			UILabel text = Play.Get<UILabel>("FloatingText(Clone)");
			Assert.Equal(new Color(r, g, b), text.color);
			play.Run("wait 0.6");
			// After 0.6 s the text has grown to 0.05 times its size; for 10000 that is 0.15.
			Assert.Equal(0.05f * size, text.transform.localScale.x, 3);
		}
	}

	/// <summary>Drops one last tornado on the house, heading away from the town, and plays until it ends.</summary>
	static void PlayOneRound(Play play)
	{
		play.StartPlaying();
		// Sends the page API's loaded message, so that the stats at the end are also submitted as
		// external calls.
		play.Run("send -KongAPI OnKongregateAPILoaded 7|name|token");
		GameManager.Singleton.tornadoCount = 1;
		// A heading of 270 sends it away from the town, and 19 s is enough for this last tornado
		// to finish.
		GameManager.Singleton.SpawnTornado(GameObject.Find("House").transform.position, 270);
		play.Run("wait 19");
	}

	[Fact]
	public void StatsPerTypeArePrintedAtTheEndAndSentToThePage()
	{
		using (Play play = new Play()) {
			PlayOneRound(play);
			play.Run("wait 11");
			string output = play.Output();
			Assert.Contains("There were 1 flung House\n", output);
			Assert.Contains("There were 0 flung Cow\n", output);
			// Needs a whole number of feet with no leading zero, so zero feet fails.
			Assert.Matches(@"Highest House reached [1-9]\d* feet", output);
			Assert.Contains("ExternalCall: kongregate.stats.submit('objectsFlung', ", output);
			Assert.Contains("ExternalCall: kongregate.stats.submit('highestObject', ", output);
		}
	}

	[Fact]
	public void GameOverBringsGoodWeatherTheEndPanelAndSavesTheScores()
	{
		using (Play play = new Play()) {
			play.StartPlaying();
			GameManager game = GameManager.Singleton;
			game.tornadoCount = 0;
			game.AddScore(1234);
			play.Run("wait 0.2");
			// The count is 0 and the buffered 1234 has landed after 0.2 s, so TornadoEnd ends the
			// game at once.
			game.TornadoEnd();
			play.Run("wait 1");
			Assert.Equal(new Color(0.7f, 0.8f, 0.9f), RenderSettings.fogColor);
			play.Run("wait 1.5", "wait 1");
			UILabel end = Play.Get<UILabel>("EndScore");
			// 2.5 s later the end score is still counting up, somewhere between 1 and 1233, and
			// the restart button has not yet appeared.
			Assert.InRange(int.Parse(end.text.Replace(",", "")), 1, 1233);
			Assert.Null(GameObject.Find("EndRestartButton"));
			play.Run("wait 8");
			// With the 10,000 of the one achievement met, "fence mender".
			Assert.Equal("11,234", end.text);
			Assert.NotNull(GameObject.Find("EndRestartButton"));
			// 11,234 is below 50,000, so no star is lit.
			Assert.Null(GameObject.Find("Star1"));
			Assert.Equal(11234, GameManager.HiScore);
			Assert.Equal(11234, GameManager.LastScore);
			Assert.Contains("highscore=11234", File.ReadAllText(play.prefs));
		}
	}

	[Theory]
	[InlineData(50000, false, false, false)]
	[InlineData(50001, true, false, false)]
	[InlineData(100001, true, true, false)]
	[InlineData(150001, true, true, true)]
	public void StarsLightAbove50And100And150Thousand(int score, bool one, bool two, bool three)
	{
		using (Play play = new Play()) {
			HUDEndGamePanel panel = Play.Get<HUDEndGamePanel>("EndGamePanel");
			panel.UpdateEndGameScore(score);
			Assert.Equal(new[] { one, two, three }, new[] { panel.m_star1, panel.m_star2, panel.m_star3 }.Select(s => s.activeSelf));
		}
	}

	[Fact]
	public void AchievementsMetAreListedRewardedAndExplained()
	{
		using (Play play = new Play()) {
			PlayOneRound(play);
			int score = GameManager.Singleton.GetScore();
			play.Run("wait 11");
			// Names are read in the order the scene search returns the panels, so the assertion
			// also checks their order.
			string[] names = Object.FindSceneObjectsOfType(typeof(HUDAchievement)).Select(a => ((HUDAchievement)a).nameLabel.text).ToArray();
			Assert.Equal(new[] { "house flipper", "fence mender" }, names);
			Assert.Contains("ExternalCall: kongregate.stats.submit('achieveHouseFlipper', 1)", play.Output());
			// The two achievements add 30,000 together; with fence mender at 10,000, house flipper
			// gives 20,000.
			Assert.Equal(score + 30000, GameManager.Singleton.GetScore());
			// "Achievement(Clone)0" is the first listed entry, house flipper.
			play.Run("send Achievement(Clone)0 OnTooltip true");
			Assert.Equal("Fling a house", Play.Get<UILabel>("TooltipText").text);
			play.Run("send Achievement(Clone)0 OnTooltip false");
			Assert.Null(GameObject.Find("TooltipText"));
		}
	}

	[Fact]
	public void RestartReloadsStraightIntoPlayShowingTheLastScore()
	{
		using (Play play = new Play()) {
			play.StartPlaying();
			// A restart by key R goes straight to Playing within 0.1 s, with no titles and no
			// tutorial.
			play.Run("key R", "wait 0.1");
			Assert.Equal(GameManager.GameState.Playing, GameManager.CurrentGameState);
			Assert.Null(GameObject.Find("TitlePanel"));
			Assert.Null(GameObject.Find("TutorialPanel"));
			Assert.NotNull(GameObject.Find("PlacementCursor(Clone)"));
			GameManager.Singleton.AddScore(700);
			GameManager.Singleton.tornadoCount = 0;
			GameManager.Singleton.TornadoEnd();
			play.Run("wait 12", "send -GameManager Restart", "wait 0.1");
			// 700 plus the 10,000 from fence mender makes the 10,700 kept as the last score. After
			// Restart the tornado count is back to 5.
			Assert.Equal("LAST SCORE - 10,700", Play.Get<UILabel>("LastScore").text);
			Assert.Equal(5, GameManager.Singleton.tornadoCount);
		}
	}
}
