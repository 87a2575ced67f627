/*
 * Drives the game through the test base class one feature at a time and checks the results in
 * scene objects, GameManager fields, saved prefs and the text the game and the stubs print. Each
 * test starts from Open or StartLevel, so the order of the tests does not matter; a step that must
 * land before a check, such as a tween or a timer, is given a wait long enough to finish.
 */
using System.Linq;
using Soomla;
using UnityEngine;
using Xunit;

// One test for each thing the game does, from the main menu to driving.
public class FeatureTests : GameTest {
	[Fact]
	public void MainMenuOpens() {
		Open();
		Assert.Contains("GSSdk: show ad sequence 0", Output);
		Assert.Contains("GSSdk: show banner", Output);
		// The store is asked for exactly these two items, in this order; later tests pass goods[0]
		// and goods[1] on that basis.
		Assert.Equal(new[] { "police_remove_ads", "police_cold_track" }, SoomlaTest.goods.Select(g => g.ItemId));
		Assert.False(Shown("RateUs"));
		Assert.False(Shown("RestoreBtn"));
		Assert.True(Shown("lock"));
		// Half a second lets the update panel's move-in finish, after which it rests at y 0.
		Do("wait 0.5");
		Assert.Equal(0, Obj("NewUpdate").transform.localPosition.y);
		Do("key Escape");
		Assert.True(Shown("ExitDialog"));
	}

	[Fact]
	public void ModeAndTrackTypeDialogsOpenCloseAndSetTheMode() {
		Open();
		Do("tap HideUpdateScreen", "tap RaceBtnUp");
		Assert.True(Shown("ModeSelect2"));
		Do("tap SelectCareerMode");
		Assert.Equal(2, Game.selectedMode);
		Assert.False(Shown("ModeSelect2"));
		Assert.True(Shown("TrackSelect2"));
		Do("tap CrossBtnTrackSelect", "tap RaceBtnUp", "tap CrossBtnSelectMode");
		Assert.False(Shown("TrackSelect2"));
		Assert.False(Shown("ModeSelect2"));
		Do("tap SelectMode1", "wait 0.5");
		Assert.Equal(1, Game.selectedMode);
		Assert.Equal(0, Obj("TrackSelect").transform.localPosition.y);
		Do("tap hideTrackSelect", "tap hideModeSelect", "wait 0.5");
		Assert.Equal(-8, Obj("TrackSelect").transform.localPosition.y);
		Assert.Equal(-8, Obj("ModeSelect").transform.localPosition.y);
	}

	[Fact]
	public void ColdWeatherAsksTheStoreAndSimpleLoadsTheTracks() {
		Open();
		Do("tap SelectColdWeather");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Contains("OnMarketPurchaseStarted: police_cold_track", Output);
		// Tapping the cold track only starts a purchase; no completed purchase is reported, and
		// the scene stays at 0.
		Assert.DoesNotContain("OnMarketPurchase: ", Output);
		Do("tap SelectWeather2");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(2, Game.selectedWeather);
	}

	[Fact]
	public void PaidPurchasesRemoveAdsAndUnlockTheColdTrack() {
		Open();
		SoomlaFoo store = Get<SoomlaFoo>("SoomlaFoo");
		// Calling the handler directly stands for a paid purchase, since the store stub never
		// completes one by itself.
		store.OnMarketPurchase(SoomlaTest.goods[0], "", null);
		Assert.Contains("GSSdk: hide banner", Output);
		Assert.True(PlayerPrefsX.GetBool("pcs_unlock_remove_ads"));
		store.OnMarketPurchase(SoomlaTest.goods[1], "", null);
		Assert.True(PlayerPrefsX.GetBool("pcs_unlock_cold_track"));
		Assert.False(Shown("lock"));
	}

	[Fact]
	public void MenuDialogs() {
		Open();
		Do("tap HideUpdateScreen", "wait 0.5", "tap HelpBtnUp");
		// Hiding the update panel moves it up to y 8 once the half-second wait is over.
		Assert.Equal(8, Obj("NewUpdate").transform.localPosition.y);
		Assert.True(Shown("HelpScreen"));
		Do("tap HideHelpScreen", "tap RateUsNewBtn", "tap RateUsBtn", "tap SendEmail", "tap MoreFunBtn");
		Assert.False(Shown("HelpScreen"));
		Assert.True(Shown("rate_us"));
		Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.police.car.simulator", Output);
		Assert.True(PlayerPrefs.saved.ContainsKey("RatingDate"));
		Assert.Contains("Application.OpenURL mailto:support@example.com?subject=Feeback&body=", Output);
		Assert.Contains("Application.OpenURL https://play.google.com/store/apps/dev?id=", Output);
		Do("key Escape", "tap NoButtonUp");
		Assert.False(Shown("ExitDialog"));
		Do("key Escape", "tap YesButtonUp");
		// Yes on the exit dialog reaches Application.Quit, which sets Host.quit.
		Assert.True(Host.quit);
	}

	[Fact]
	public void TrackSelectionOpensOnlyTheTracksReached() {
		Open();
		Do("tap SelectSimpleWeather");
		Assert.Contains("GSSdk: show ad sequence 1", Output);
		// Range(2, 7) is Track2 through Track8: on a new install every track but the first has a
		// lock.
		Assert.Equal(Enumerable.Range(2, 7).Select(i => "Track" + i), Host.objects.Where(g => g.name == "level_lock").Select(g => g.transform.parent.name));
		Do("tap Track2");
		Assert.Equal(1, Application.loadedLevel);
		Do("tap BackButton");
		Assert.Equal(0, Application.loadedLevel);
		Do("tap SelectSimpleWeather", "tap Track1");
		// Track1 from the simple weather loads scene 3, while Track2, being locked, stays on scene
		// 1.
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(1, Game.currentLevel);
	}

	[Fact]
	public void FreeLevelStartsAtOnce() {
		StartLevel("SelectFreeMode");
		Assert.True(Get<Camera>("Camera1").enabled);
		Assert.False(Get<Camera>("Camera2").enabled);
		Assert.False(Shown("RearCamera"));
		Assert.Equal(new Vector3(-8.5f, 0, 6), Obj("DashBoard").transform.localPosition);
		Assert.All(Enumerable.Range(1, 8), i => Assert.False(Shown("LevelPre" + i)));
		Assert.True(Game.startTimer);
		Do("wait 3.6");
		Assert.True(Shown("Instruction1"));
		// Transforms start at scale 1 here, so a smaller scale means the pin pulse has begun
		// shrinking the pins.
		Assert.True(Obj("Pin").transform.localScale.x < 1);
		Assert.True(Obj("BankPin").transform.localScale.x < 1);
		Do("wait 5");
		Assert.False(Shown("Instruction1"));
	}

	[Fact]
	public void CareerMissionBustedThenCompleteWinsTheLevel() {
		StartLevel("SelectCareerMode");
		// Driving into the place at (50, 0, 50) catches the thief; (-50, 0, 50) is then where the
		// mission ends and the level is won.
		Do("tap MissionStatmentCrossBtn", "move Car 50 0 50", "wait 0.1");
		Assert.True(Game.isTheifCaught);
		Assert.True(Shown("Police"));
		Do("wait 3", "move Car -50 0 50", "wait 3.1");
		Assert.True(Shown("WinMenu"));
		Assert.Equal(2, Game.currentLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("trackcounter"));
		Do("tap NextBtn");
		Assert.True(Shown("LevelPre2"));
	}

	[Fact]
	public void PauseBrakesTheCarUntilResume() {
		StartLevel("SelectFreeMode");
		Do("tap pauseButton", "touch began Gas");
		Assert.True(Shown("PauseMenu"));
		Assert.NotNull(Obj("ResettingObject").GetComponent("FinalSceneAds"));
		// While paused the wheels hold a brake of 0.9 and touching the gas gives no torque.
		Assert.Equal(0.9f, Get<WheelCollider>("WheelFL").brakeTorque);
		Assert.Equal(0, Torque("WheelRL"));
		Do("tap resumeBtn", "touch began Gas");
		Assert.False(Shown("DialogBox"));
		// The ads script added to the dialog holder is removed again on resume.
		Assert.Null(Obj("ResettingObject").GetComponent("FinalSceneAds"));
		Assert.Equal(39, Torque("WheelRL"));
		Do("tap replayBtn");
		Assert.Equal(1, Game.currentLevel);
		Do("tap mainMenuBtn");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void DashboardButtonsSetTheControls() {
		StartLevel("SelectFreeMode");
		Do("tap AccelDown", "tap BreakDown");
		Controlls level = Get<Controlls>("Controlls");
		Assert.True(level.isAccelEnabled && level.isBreakEnabled);
		Do("tap AccelUp", "tap BreakUp", "tap DriveForward", "wait 0.5", "tap SetCurrentCamera");
		Assert.False(level.isAccelEnabled || level.isBreakEnabled || level.isDriveEnabled);
		Assert.Equal(-0.53f, Obj("Nob").transform.localPosition.y);
		Assert.True(Get<Camera>("Camera2").enabled);
		Assert.False(Get<Camera>("Camera1").enabled);
		Assert.True(Shown("RearCamera"));
	}

	[Fact]
	public void ThirdBoxStartsTheTimer() {
		StartLevel("SelectCareerMode");
		Do("tap Box1", "tap Box2");
		Assert.False(Shown("Box1"));
		Assert.Equal(2, Game.numBoxes);
		Assert.False(Game.startTimer);
		Do("tap Box3", "wait 0.5");
		// The last argument compares to 3 decimal places.
		Assert.Equal(0.93f, Obj("HelpDialog2").transform.localPosition.y, 3);
		Do("wait 2");
		Assert.True(Game.startTimer && Game.countingStatus);
		Assert.Equal(0, Game.numBoxes);
	}

	[Fact]
	public void InGameHelpMovesInAndOutAndRestartsTheLevel() {
		StartLevel("SelectCareerMode");
		Do("tap showHelpScreen", "wait 0.5");
		Assert.Equal(0, Obj("HelpScreen").transform.localPosition.x);
		Do("tap hideHelpScreen", "wait 0.5");
		Assert.Equal(-8.5f, Obj("HelpScreen").transform.localPosition.x);
		Assert.True(Game.startTimer && Game.countingStatus && !Game.pauseStatus);
		Do("tap MissionStatmentCrossBtn", "tap hideHelpScreen");
		Assert.True(Shown("LevelPre1"));
		StartLevel("SelectFreeMode");
		Do("tap hideHelpScreen", "wait 3.6");
		Assert.True(Shown("Instruction1"));
		// Host.Call prints any exception thrown in a script as "Type.Method: ExceptionType:
		// message", so this fails if any script threw.
		Assert.DoesNotContain("Exception", Output);
	}

	[Fact]
	public void DrivingByTouch() {
		StartLevel("SelectFreeMode");
		Do("touch began Gas");
		Assert.Equal(39, Torque("WheelRL"));
		Assert.Equal(39, Torque("WheelRR"));
		Assert.Equal(0, Torque("WheelFL"));
		float pitch = Get<CarController>("Car").carIdle_audio.pitch;
		Do("touch moved Gas", "touch moved Gas");
		Assert.True(Get<CarController>("Car").carIdle_audio.pitch > pitch);
		// Touching the gear lever shifts to reverse: the lever animates down and the gas gives
		// negative torque.
		Do("touch began Gearlevel", "touch began Gas");
		Assert.Equal("GearDownAnimation", Get<Animation>("Gearlevel").playing);
		Assert.Equal(-39, Torque("WheelRL"));
		Do("touch began Break");
		Assert.All("WheelFL WheelFR WheelRL WheelRR".Split(' '), w => Assert.Equal(0.09f, Get<WheelCollider>(w).brakeTorque));
		Assert.True(Shown("BrakeLights"));
		// The 0.02 s wait is one frame, enough for the released brake and the steer value to be
		// applied.
		Do("touch ended Break", "steer 12", "wait 0.02");
		Assert.False(Shown("BrakeLights"));
		Assert.Equal(12, Get<WheelCollider>("WheelFR").steerAngle);
	}
}
