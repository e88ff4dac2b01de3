/*
 * Covers the settings checkboxes, the advert button and the page API, each through messages sent
 * to HUD objects and external calls read back from the printed output. The mute test runs twice,
 * and the second run is started from a copy of the first run's prefs file to check that the
 * setting carries over.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The mute and fidelity checkboxes, the advert button and the page's API.</summary>
public class SettingsAndPageTests
{
	[Fact]
	public void MuteSilencesTheGameAndIsSavedAcrossRuns()
	{
		// A separate temp file is used because the first Play deletes its own prefs file when it
		// is disposed, so the copy has to be made before that happens.
		string saved = Path.GetTempFileName();
		using (Play play = new Play()) {
			play.StartPlaying();
			// Clears the output so that the later check sees only sounds played after muting.
			play.Output();
			play.Run("send Mute OnClick");
			Assert.Null(GameObject.Find("MuteBackground"));
			GameManager.Singleton.AddScore(500);
			// Even after a restart, no sound line is printed, so the mute outlasts the reload.
			play.Run("key R", "wait 1");
			Assert.DoesNotContain("sound:", play.Output());
			File.Copy(play.prefs, saved, true);
		}
		using (Play play = new Play(saved)) {
			play.Run("wait 1");
			Assert.True(Play.Get<UICheckbox>("Mute").isChecked);
			// Starts from the saved prefs, so the checkbox is already ticked and the intro's song
			// stays silent; unticking it lets the thunder play by 10 s.
			Assert.DoesNotContain("sound: morning song", play.Output());
			play.Run("send Mute OnClick", "wait 9");
			Assert.Contains("sound: thunder", play.Output());
		}
		File.Delete(saved);
	}

	[Fact]
	public void FidelityCheckboxSwitchesTheQualityLevel()
	{
		using (Play play = new Play()) {
			// The checkbox switches the quality level between 0 and 1, and its background is
			// hidden while the level is 1.
			play.Run("wait 0.1", "send Fidelity OnClick");
			Assert.Equal(1, QualitySettings.GetQualityLevel());
			Assert.Null(GameObject.Find("FidelityBackground"));
			play.Run("send Fidelity OnClick");
			Assert.Equal(0, QualitySettings.GetQualityLevel());
			Assert.NotNull(GameObject.Find("FidelityBackground"));
		}
	}

	[Fact]
	public void AdvertButtonOpensItsPageWithTheAddressEscaped()
	{
		using (Play play = new Play()) {
			play.Run("wait 10", "send AdButton OnClick");
			Assert.Contains("ExternalEval: window.open('http://www.advert-game.example','Sample Game')\n", play.Output());
			// A URL containing quotes and a trailing backslash comes out with each quote as \' and
			// the backslash as \\, so the string stays inside the quoted JavaScript call.
			Play.Get<HUDAdvertButton>("AdButton").m_url = @"http://x.example/?a='b'\";
			play.Run("send AdButton OnClick");
			Assert.Contains(@"ExternalEval: window.open('http://x.example/?a=\'b\'\\','Sample Game')", play.Output());
		}
	}

	[Fact]
	public void PageApiInitsOnceAndTakesScoresOnlyOnThePage()
	{
		using (Play play = new Play()) {
			play.Run("wait 0.1");
			Assert.Contains("ExternalEval: if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('-KongAPI', 'OnKongregateAPILoaded');};", play.Output());
			// A submission before the loaded message produces no external call; after
			// "7|name|token" it is sent and logged.
			KongAPI.SubmitScore("HiScore", 5);
			Assert.DoesNotContain("ExternalCall", play.Output());
			play.Run("send -KongAPI OnKongregateAPILoaded 7|name|token");
			Assert.Contains("Kong API is loaded", play.Output());
			KongAPI.SubmitScore("HiScore", 5);
			Assert.Contains("ExternalCall: kongregate.stats.submit('HiScore', 5)\nStat:HiScore of value 5 was sent to Kong", play.Output());
			// A second Init does not issue the init call again.
			KongAPI.Init();
			Assert.DoesNotContain("initAPI", play.Output());
		}
	}

	[Fact]
	public void UserInfoNeedsANumericIdANameAndAToken()
	{
		using (new Play()) {
			KongAPI api = Play.Get<KongAPI>("-KongAPI");
			// The id must parse as a number, and fewer than three fields fail when the token is
			// read.
			Assert.Throws<FormatException>(() => api.OnKongregateAPILoaded("x|name|token"));
			Assert.Throws<IndexOutOfRangeException>(() => api.OnKongregateAPILoaded("7|name"));
		}
	}
}
