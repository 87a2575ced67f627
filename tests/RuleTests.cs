/*
 * Checks the branches the features rest on: the rating counter, purchases remembered across
 * scenes, the last track, the mission gate, fuel, the bust area, pause, the drive and steering
 * settings and editor mouse input. Prefs are set before Open or StartLevel where a branch depends
 * on them, since the base class clears them for each test.
 */
using System.Linq;
using Soomla;
using Soomla.Store;
using UnityEngine;
using Xunit;

// The rules and branches those features rest on.
public class RuleTests : GameTest {
	[Fact]
	public void RateUsShowsOnEverySeventhOpeningAndHoldsTheMenu() {
		PlayerPrefsX.SetBool("new_update", true);
		// With the counter at 5 the first opening does not show the dialog and the second does;
		// while it is up the race button opens nothing.
		PlayerPrefs.SetInt("rating_dialog", 5);
		Open();
		Assert.False(Shown("RateUs"));
		Open();
		Assert.True(Shown("RateUs"));
		Do("tap RaceBtnUp");
		Assert.False(Shown("ModeSelect2"));
		Do("tap NoButtonUp", "tap RaceBtnUp");
		Assert.False(Shown("RateUs"));
		Assert.True(Shown("ModeSelect2"));
	}

	[Fact]
	public void BoughtItemsStayBoughtOnTheNextScreens() {
		Open();
		// Both items are bought before any tap, so every later scene must already see them as
		// owned.
		Get<SoomlaFoo>("SoomlaFoo").OnMarketPurchase(SoomlaTest.goods[1], "", null);
		Get<SoomlaFoo>("SoomlaFoo").OnMarketPurchase(SoomlaTest.goods[0], "", null);
		Do("tap HideUpdateScreen", "tap RaceBtnUp", "tap SelectFreeMode", "tap SelectColdWeather", "tap Track1", "tap pauseButton");
		// Cold weather loads scene 2, as against scene 1 for simple weather.
		Assert.Equal(2, Application.loadedLevel);
		Do("tap mainMenuBtn");
		Assert.False(Shown("lock"));
		// Everything printed after the weather choice must hold no banner or ad request, while the
		// pause screen's analytics log is still sent.
		Assert.DoesNotContain("show banner", Output.Substring(Output.IndexOf("Selected Weather 1")));
		Assert.DoesNotContain("ad sequence", Output.Substring(Output.IndexOf("Selected Weather 1")));
		Assert.Contains("log screen Final Screen", Output);
	}

	[Fact]
	public void UnpaidAndUnknownPurchasesChangeNothing() {
		Open();
		Do("tap RemoveAdsUp", "tap RestoreBtnUp");
		Assert.Contains("OnMarketPurchaseStarted: police_remove_ads", Output);
		Assert.Contains("SoomlaStore: no transactions to restore", Output);
		// An item id the store does not know is ignored: no banner change and no key starting with
		// pcs_ is written.
		Get<SoomlaFoo>("SoomlaFoo").OnMarketPurchase(new LifetimeVG("", "", "police_gold", null), "", null);
		Assert.DoesNotContain("hide banner", Output);
		Assert.DoesNotContain(PlayerPrefs.saved.Keys, k => k.StartsWith("pcs_"));
		Assert.True(Shown("lock"));
	}

	[Fact]
	public void WinningTheLastTrackKeepsTheProgressAt8AndHasNoNextButton() {
		PlayerPrefs.SetInt("trackcounter", 8);
		StartLevel("SelectCareerMode", 8);
		Do("tap MissionStatmentCrossBtn", "move Car 50 0 50", "wait 3.1", "move Car -50 0 50", "wait 3.1");
		Assert.True(Shown("WinMenu"));
		// On track 8 the next button is hidden and the progress stays at 8; resetFinalDialog shows
		// the button again.
		Assert.False(Shown("NextLevelBtn"));
		Assert.Equal(8, PlayerPrefs.GetInt("trackcounter"));
		Get<Controlls>("Controlls").resetFinalDialog();
		Assert.True(Shown("NextLevelBtn"));
		Do("tap replayBtn");
		Assert.Equal(8, Game.currentLevel);
	}

	[Fact]
	public void CareerLevelWaitsForTheMissionStatement() {
		StartLevel("SelectCareerMode", 1);
		Assert.True(Shown("LevelPre1"));
		Assert.False(Shown("LevelPre2"));
		Assert.False(Game.startTimer);
		Do("touch began Gas");
		Assert.Equal(0, Torque("WheelRL"));
		Do("tap MissionStatmentCrossBtn", "touch began Gas");
		Assert.False(Shown("LevelPre1"));
		Assert.True(Game.startTimer);
		Assert.Equal(39, Torque("WheelRL"));
	}

	[Fact]
	public void FuelRunsOutAfter180Seconds() {
		StartLevel("SelectCareerMode");
		Do("tap MissionStatmentCrossBtn", "wait 140");
		Assert.False(Get<AudioSource>("FuelSound").isPlaying);
		// 140 seconds is 7000 frames of 0.02 s; the gauge is then at -40 degrees, compared to
		// whole degrees, with the low-fuel sound not yet playing.
		Assert.Equal(-40, Obj("FuelGuage").transform.localRotation.eulerAngles.z, 0);
		Do("wait 20");
		Assert.True(Get<AudioSource>("FuelSound").isPlaying);
		Assert.False(Shown("GameOverMenu"));
		Do("wait 20");
		// After 180 seconds the game is over, the low-fuel sound stops and the game over sound
		// plays; pause can no longer be opened.
		Assert.True(Shown("GameOverMenu"));
		Assert.False(Get<AudioSource>("FuelSound").isPlaying);
		Assert.True(Get<AudioSource>("GameOverSound").isPlaying);
		Do("tap pauseButton");
		Assert.False(Shown("PauseMenu"));
	}

	[Fact]
	public void ThiefIsBustedOnlyWithBothWheelsInsideAndBeforeThePoliceStation() {
		StartLevel("SelectCareerMode");
		// Arriving at (50, 0, 45.5) is not inside enough to catch the thief, and arriving at the
		// station first does not count either.
		Do("tap MissionStatmentCrossBtn", "move Car -50 0 50", "wait 0.1", "move Car 50 0 45.5", "wait 0.1");
		Assert.False(Game.isTheifCaught);
		Assert.False(Shown("Police"));
		Do("move Car 50 0 50", "wait 0.1");
		Assert.True(Game.isTheifCaught);
		Assert.False(Shown("Level1"));
		Do("tap replayBtn", "tap MissionStatmentCrossBtn", "move Car 50 0 50", "wait 0.1");
		Assert.True(Shown("Police"));
	}

	[Fact]
	public void PauseBlocksTheDashboardButtons() {
		StartLevel("SelectFreeMode");
		Do("tap pauseButton", "tap AccelDown", "tap SetCurrentCamera", "tap DriveForward", "tap pauseButton");
		Controlls level = Get<Controlls>("Controlls");
		Assert.False(level.isAccelEnabled);
		Assert.True(level.isDriveEnabled);
		Assert.True(Get<Camera>("Camera1").enabled);
		Do("tap resumeBtn", "tap AccelDown");
		Assert.True(level.isAccelEnabled);
	}

	[Fact]
	public void FourWheelDriveAndTiltSteering() {
		PlayerPrefs.SetInt("fourwheeldrive", 1);
		PlayerPrefs.SetInt("steering", 1);
		StartLevel("SelectFreeMode");
		// With tilt steering on, the steer value of 12 is not used: the front wheels steer 10, set
		// by the 0.5 tilt, and all four wheels get torque.
		Do("tilt 0.5", "steer 12", "touch began Gas");
		Assert.Equal(39, Torque("WheelFL"));
		Assert.Equal(39, Torque("WheelRR"));
		Assert.Equal(10, Get<WheelCollider>("WheelFL").steerAngle);
		Do("touch ended Gas", "wait 0.02");
		Assert.Equal(0, Torque("WheelFL"));
	}

	[Fact]
	public void TheMouseDrivesInTheEditor() {
		// On an editor platform the mouse stands in for touches: a move onto the gas drives, and
		// reverse holds while the mouse moves on to the brake.
		StartLevel("SelectFreeMode", 1, RuntimePlatform.WindowsEditor);
		Do("touch began Gearlevel", "touch moved Gas");
		Assert.Equal("GearDownAnimation", Get<Animation>("Gearlevel").playing);
		Assert.Equal(-39, Torque("WheelRL"));
		Do("touch moved Break");
		Assert.Equal(-39, Torque("WheelRL"));
		Do("touch ended Gas");
		Assert.Equal(0, Torque("WheelRL"));
		Do("touch began Break");
		Assert.Equal(0.09f, Get<WheelCollider>("WheelRL").brakeTorque);
	}
}
