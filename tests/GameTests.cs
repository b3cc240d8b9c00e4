/*
 * Plays the game end to end through the commands a player would type and checks the result in
 * active objects, script fields, saved settings, the time scale or captured console text. NewGame
 * points saved settings at one temporary file and empties it, Restart reruns Program.Start while
 * keeping that file, and Do feeds further commands to the scene already loaded; each returns what
 * was printed. Mission chains the menu clicks from start-up into a loaded GamePlay level. All of
 * them share the engine's static state and Console.Out, so the tests only hold when run one at a
 * time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game through the start's commands, as a player would, and reads the result
/// from the scene's objects, the saved settings or what was printed.
/// </summary>
public class GameTests
{
	// Past the loading screen and the menu's own 3 s wait.
	const string ToMenu = "wait 14";
	static readonly string[] Panels = { "MainMenuPanel", "ModeSelectionPanel", "DifficultyLevelPanel", "VehicleSelectionPanel", "LevelSelectionPanel", "LoadingPanel", "QuitPanel" };

	/// <summary>
	/// Looked up on every use, because each scene load builds new objects; only valid while
	/// GamePlay is loaded.
	/// </summary>
	static GamePlay Play { get { return GameObject.Find("Bus").GetComponent<GamePlay>(); } }

	static string Capture(Action action)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			// Restored in finally so a failing command cannot leave later tests writing into this
			// buffer; Debug.Log lines are captured too, since they go to the console.
			Console.SetOut(console);
		}
		return output.ToString();
	}

	static string Do(params string[] commands)
	{
		return Capture(() => Array.ForEach(commands, Program.Command));
	}

	// A restart keeps the saved settings, as on a phone.
	static string Restart(params string[] commands)
	{
		// Start resets the engine and forgets the cached settings, so they are read back from the
		// file; what loading scene 0 prints is part of the returned text.
		return Capture(Program.Start) + Do(commands);
	}

	static string NewGame(params string[] commands)
	{
		// The variable is set first because every save writes to the path read at that moment, so
		// DeleteAll empties this file and not the default one.
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "bus-game-test-prefs.txt"));
		PlayerPrefs.DeleteAll();
		return Restart(commands);
	}

	static void Mission(string difficulty, int level, bool fresh = true)
	{
		// wait 4.1 outlasts the loading panel, which the level test shows switching scenes between
		// 3.9 and 4.1 s after the level click.
		string[] commands = { ToMenu, "click OnPlay", "click Missions", "click " + difficulty, "click SelectVehicl 0", "click onLevelClick " + level, "wait 4.1" };
		if (fresh)
			NewGame(commands);
		else
			Restart(commands);
	}

	/// <summary>
	/// Find skips inactive objects, including those under an inactive parent, so this is true only
	/// for an object active in the hierarchy.
	/// </summary>
	static bool Shown(string name) { return GameObject.Find(name) != null; }

	static void OnlyPanel(string panel)
	{
		Assert.Equal(new[] { panel }, Panels.Where(Shown));
	}

	[Fact]
	public void LoadingScreenAsksForAnAdThenOpensTheMenuTenSecondsLater()
	{
		// One 0.02 s frame; after a further 9.9 s, 9.92 s in all, the scene is still Loading, and
		// 0.2 s more, 10.12 s, reaches Main.
		Assert.Contains("large native ad shown", NewGame("wait 0.02"));
		Do("wait 9.9");
		Assert.Equal("Loading", Engine.sceneName);
		Assert.Contains("interstitial shown", Do("wait 0.2"));
		Assert.Equal("Main", Engine.sceneName);
	}

	[Fact]
	public void MenuOpensEachPanelInTurnAndBackButtonsReturn()
	{
		NewGame(ToMenu);
		OnlyPanel("MainMenuPanel");
		Do("click OnPlay");
		OnlyPanel("ModeSelectionPanel");
		Do("click FreeMode");
		Assert.Equal(1, PlayerPrefs.GetInt("ModeSelected"));
		OnlyPanel("VehicleSelectionPanel");
		Do("click BackFromBusSelection");
		OnlyPanel("ModeSelectionPanel");
		Do("click Missions");
		Assert.Equal(2, PlayerPrefs.GetInt("ModeSelected"));
		OnlyPanel("DifficultyLevelPanel");
		foreach (var (button, difficulty) in new[] { ("Easy", 1), ("Medium", 2), ("Hards", 3) })
		{
			Do("click " + button);
			Assert.Equal(difficulty, PlayerPrefs.GetInt("DifficultyLevel"));
			OnlyPanel("VehicleSelectionPanel");
			Do("click BackFromBusSelection");
			OnlyPanel("DifficultyLevelPanel");
		}
		Do("click BackFromDifficulty");
		OnlyPanel("ModeSelectionPanel");
		Do("click BackFromMode");
		OnlyPanel("MainMenuPanel");
	}

	static void AssertBus(int shown, bool previous, bool next)
	{
		Assert.Equal(new[] { "GarageBus" + shown }, Enumerable.Range(1, 4).Select(n => "GarageBus" + n).Where(Shown));
		Assert.Equal(previous, Shown("PreviousBus"));
		Assert.Equal(next, Shown("NextBus"));
	}

	[Fact]
	public void BusSelectionShowsOneTurningBusAndSavesTheChoice()
	{
		NewGame(ToMenu, "click OnPlay", "click FreeMode");
		AssertBus(1, false, true);
		Do("click NextVehicle", "click NextVehicle", "click NextVehicle");
		AssertBus(4, true, false);
		Do("click PreviousVehicle");
		AssertBus(3, true, true);
		var bus = GameObject.Find("GarageBus3").transform;
		// Yaw wraps at 360, so the difference is taken modulo 360: going from 30 to 310 degrees
		// gives (30 - 310 + 360) % 360 = 80, checked to one decimal place.
		float before = bus.rotation.eulerAngles.y;
		Do("wait 1");
		Assert.Equal(80, (before - bus.rotation.eulerAngles.y + 360) % 360, 1);
		Assert.Contains("interstitial shown", Do("click SelectVehicl 0"));
		// The third garage bus is saved as 2, so the saved choice counts from 0.
		Assert.Equal(2, PlayerPrefs.GetInt("BusSelected"));
		Assert.Equal("GamePlay", Engine.sceneName);
	}

	[Fact]
	public void EachVisitToBusSelectionStartsFromTheFirstBusAlone()
	{
		NewGame(ToMenu, "click OnPlay", "click FreeMode", "click NextVehicle", "click BackFromBusSelection", "click FreeMode");
		AssertBus(1, false, true);
		Do("click NextVehicle", "click BackFromBusSelection", "click Missions", "click Easy");
		AssertBus(1, false, true);
		Do("click NextVehicle", "click NextVehicle", "click SelectVehicl 0");
		Do("click BackFromLevels");
		AssertBus(1, false, true);
		Do("click NextVehicle", "click SelectVehicl 0");
		Assert.Equal(1, PlayerPrefs.GetInt("BusSelected"));
	}

	[Fact]
	public void LevelPanelUnlocksTheSavedLevelsAndLoadsTheChosenOne()
	{
		NewGame();
		// Saved before the menu is reached; with 3, buttons 1 to 3 are expected to be unlocked and
		// only the locks of later levels shown.
		PlayerPrefs.SetInt("levelNum", 3);
		Do(ToMenu, "click OnPlay", "click Missions", "click Easy", "click SelectVehicl 0");
		OnlyPanel("LevelSelectionPanel");
		for (int n = 1; n <= 4; n++)
		{
			Assert.Equal(n <= 3, GameObject.Find("Level" + n).GetComponent<Button>().interactable);
			Assert.Equal(n > 3, Shown("Lock" + n));
		}
		Do("click BackFromLevels");
		OnlyPanel("VehicleSelectionPanel");
		Do("click SelectVehicl 0", "click onLevelClick 3");
		Assert.Equal(3, PlayerPrefs.GetInt("Level_num"));
		OnlyPanel("LoadingPanel");
		Do("wait 3.9");
		Assert.Equal("Main", Engine.sceneName);
		Do("wait 0.2");
		Assert.Equal("GamePlay", Engine.sceneName);
	}

	static void AssertSound(float music, string sprite, int saved)
	{
		var sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		float value;
		Assert.True(sound.audio.GetFloat("Music", out value));
		Assert.Equal(music, value);
		Assert.Equal(sprite, sound.Sound.image.sprite.name);
		Assert.Equal(saved, PlayerPrefs.GetInt("Sound"));
	}

	[Fact]
	public void SoundToggleMutesAndUnmutesAndIsRestoredAfterARestart()
	{
		// -80 with sprite SoundOff and a saved 1 mean muted, 0 with SoundOn and 2 unmuted; the
		// third click mutes again, so the restart, which makes a new mixer, must restore -80 from
		// the saved setting.
		NewGame(ToMenu, "click musicOnff");
		AssertSound(-80, "SoundOff", 1);
		Do("click musicOnff");
		AssertSound(0, "SoundOn", 2);
		Do("click musicOnff");
		Restart(ToMenu);
		AssertSound(-80, "SoundOff", 1);
	}

	[Fact]
	public void QuitDialogOpensAndClosesAndEscapeOrYesQuits()
	{
		NewGame(ToMenu, "click OnExit");
		OnlyPanel("QuitPanel");
		Do("click OnNo");
		OnlyPanel("MainMenuPanel");
		Assert.False(Engine.quit);
		Assert.Contains("Application.Quit", Do("click OnYes"));
		Assert.True(Engine.quit);
		Restart(ToMenu, "key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void StoreLinksOpenTheGamesAndTheDevelopersPages()
	{
		NewGame(ToMenu);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.factroybus.transport&hl=en", Do("click OnRateUs"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=ExampleStudio&hl=en", Do("click MoreGames"));
	}

	[Fact]
	public void FreeModeShowsTheChosenBusAndOneRandomPickupWithNoTimer()
	{
		NewGame(ToMenu, "click OnPlay", "click FreeMode", "click NextVehicle", "click SelectVehicl 0", "wait 2");
		Assert.True(Shown("BusModel2"));
		Assert.False(Shown("TimeImage"));
		// activeSelf is read because Find would return only the first active object of a name; the
		// one active passenger must share the pickup point's index.
		Assert.Single(Play.PickPassengerLocations, p => p.activeSelf);
		int slot = Array.FindIndex(Play.PickPassengerLocations, p => p.activeSelf);
		Assert.Equal(new[] { slot }, Enumerable.Range(0, 60).Where(n => Play.LevelPassengers[n].activeSelf));
		Assert.Equal("", Play.TimeText.text);
	}

	[Fact]
	public void MissionShowsTheLevelsPickupAndCountsDownFromItsTime()
	{
		Mission("Hards", 13);
		Assert.True(Shown("BusModel1"));
		// Level 13 uses index 12, and after 1 s on Hards it shows 99, a 100 s start unlike the 150
		// s of Hards level 1.
		Assert.Equal(new[] { 12 }, Enumerable.Range(0, 60).Where(n => Play.PickPassengerLocations[n].activeSelf && Play.LevelPassengers[n].activeSelf));
		Do("wait 1");
		Assert.Equal("99", Play.TimeText.text);
	}

	[Theory]
	[InlineData("Easy", 450)]
	[InlineData("Medium", 300)]
	[InlineData("Hards", 150)]
	public void CountdownStartsFromTheDifficultysTimeAndFailsAtZero(string difficulty, int seconds)
	{
		Mission(difficulty, 1);
		Do("wait 1");
		// For Easy: 449 after the first second, no failure at 449 s in all, then 0, the fail panel
		// and a time scale of 0 at 450 s.
		Assert.Equal((seconds - 1).ToString(), Play.TimeText.text);
		Do("wait " + (seconds - 2));
		Assert.False(Shown("LevelFailPanel"));
		Do("wait 1");
		Assert.Equal("0", Play.TimeText.text);
		Assert.True(Shown("LevelFailPanel"));
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void PassengerBoardsAfterTheBusWaitsInThePickupZoneAndSits()
	{
		Mission("Easy", 1);
		var car = Play.GetComponent<RCC_CarControllerV3>();
		var body = Play.GetComponent<Rigidbody>();
		// Two seconds in the pickup zone leave everything as it was; one more second boards the
		// passenger, hides the pickup, shows the next drop point and holds the bus still.
		Do("stay Bus PickPassenger 2");
		Assert.True(Shown("PickPoint1"));
		Assert.True(car.enabled);
		Do("stay Bus PickPassenger 1");
		Assert.False(Shown("PickPoint1"));
		Assert.True(Shown("DropPoint2"));
		Assert.False(car.enabled);
		Assert.Equal(RigidbodyConstraints.FreezePosition, body.constraints);
		var passenger = GameObject.Find("MalePassenger");
		Assert.True(passenger.GetComponent<Animator>().GetBool("TaxiReached"));
		var from = passenger.transform.position;
		Do("wait 1");
		// The distance is checked to two decimals; a yaw of 270 faces the -x direction, from the
		// start at (8, 0, 0) toward Target at (2, 0, 0).
		Assert.Equal(2, (from - passenger.transform.position).magnitude, 2);
		Assert.Equal(270, passenger.transform.rotation.eulerAngles.y, 1);
		Do("hit MalePassenger Bus", "wait 1");
		Assert.Equal(GameObject.Find("SitPosition").transform.position, passenger.transform.position);
		Assert.True(passenger.GetComponent<Animator>().GetBool("ReachAtTaxi"));
		Do("wait 6");
		Assert.False(Shown("MalePassenger"));
		Assert.True(car.enabled);
		Assert.Equal(RigidbodyConstraints.None, body.constraints);
	}

	static void Finish()
	{
		Do("stay Bus PickPassenger 3", "enter Bus DropPassenger");
	}

	[Fact]
	public void DropOffCompletesTheLevelAndUnlocksTheNext()
	{
		Mission("Easy", 1);
		Do("stay Bus PickPassenger 3");
		Assert.Contains("end-of-level ad shown", Do("enter Bus DropPassenger"));
		Assert.True(Shown("LevelCompletePanel"));
		Assert.False(Shown("DropPoint2"));
		// Each ending sets its own exact time scale: 0.0001 here, 0.00001 for water and 0 when
		// time runs out.
		Assert.Equal(0.0001f, Time.timeScale);
		Assert.Equal(2, PlayerPrefs.GetInt("levelNum"));
	}

	[Fact]
	public void OnlyFinishingTheHighestUnlockedLevelUnlocksAnother()
	{
		NewGame();
		PlayerPrefs.SetInt("levelNum", 2);
		Mission("Medium", 2, false);
		Finish();
		Assert.Equal(3, PlayerPrefs.GetInt("levelNum"));
		Mission("Easy", 1, false);
		Finish();
		Assert.Equal(3, PlayerPrefs.GetInt("levelNum"));
	}

	[Fact]
	public void BlockerHitsRaiseDamageAndWaterFailsAtOnce()
	{
		Mission("Easy", 1);
		Do("hit Bus Blockers");
		Assert.Equal("Damage: 15%", Play.DamageText.text);
		Assert.False(Shown("LevelFailPanel"));
		Assert.Contains("end-of-level ad shown", Do("hit Bus Water"));
		Assert.True(Shown("LevelFailPanel"));
		Assert.Equal(0.00001f, Time.timeScale);
	}

	[Theory]
	[InlineData("Easy", 15, 7)]
	[InlineData("Medium", 20, 5)]
	[InlineData("Hards", 30, 3)]
	public void DamageStepsUpToTheDifficultysLimitAndStaysFailedAfterIt(string difficulty, int step, int limit)
	{
		Mission(difficulty, 1);
		// For Easy: six hits show 15% to 90%, the seventh shows Level Failed, and a further hit
		// does not change the text.
		for (int hit = 1; hit < limit; hit++)
		{
			Do("hit Bus Blockers");
			Assert.Equal("Damage: " + hit * step + "%", Play.DamageText.text);
		}
		Assert.False(Shown("LevelFailPanel"));
		Do("hit Bus Blockers");
		Assert.Equal("Level Failed", Play.DamageText.text);
		Assert.True(Shown("LevelFailPanel"));
		Do("hit Bus Blockers");
		Assert.Equal("Level Failed", Play.DamageText.text);
	}

	[Fact]
	public void BackKeyShowsTheLoadedExitAdThenQuits()
	{
		Mission("Easy", 1);
		// The first Escape in GamePlay shows the exit ad and does not quit; the second, with no ad
		// ready, quits.
		Assert.Contains("exit ad shown", Do("key Escape"));
		Assert.False(Engine.quit);
		Do("key Escape");
		Assert.True(Engine.quit);
	}
}
