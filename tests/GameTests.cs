/*
 * Drives the example through Host's text commands and checks the game by the line that Show prints
 * or by reading its objects directly. Play rebuilds the scene with Host.Start and runs commands,
 * while Do runs more commands on the same scene. NewGame and Car set up a run with no spawned
 * traffic and with cars placed by hand. The tests share static state in the host and the engine,
 * so the assembly attribute runs them one at a time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays Scene1 as the example builds it, as in a new run of the app: nothing saved, and no swipe listeners
// left by the scenes of earlier tests.
public class GameTests {
	/// <summary>
	/// These lanes match the playerTrackPos values that the host gives the controller.
	/// </summary>
	static readonly float[] lanes = { -13.07f, -9.7f, -6.13f, -2.64f };
	/// <summary>
	/// Stderr goes here so that tests can look for logged messages.
	/// </summary>
	StringWriter log = new StringWriter();

	public GameTests () {
		System.Console.SetError(log);
		foreach (string key in new[] { "PLAYER_NAME", "PLAYER_SCORE", "CONTROL" }) PlayerPrefs.DeleteKey(key);
		new HighScoreManager().ClearLeaderBoard();
		Input.acceleration = new Vector3();
		foreach (string swipe in new[] { "On_SwipeStart", "On_Swipe", "On_SwipeEnd" }) {
			// Field-like static events keep their handlers in private static fields of the same
			// name, so setting these to null drops every subscriber.
			typeof(EasyTouch).GetField(swipe, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		}
	}

	static string Play (params string[] lines) {
		Host.Start();
		return Do(lines);
	}

	static string Do (params string[] lines) {
		foreach (string line in lines) Host.Do(line);
		return Host.Show();
	}

	// play without traffic
	static void NewGame () {
		Play("press btnNewGame", "wait 3");
		// Cancelling the repeating AddEnemie invoke keeps random cars from spoiling the positions
		// the test checks.
		Host.game.CancelInvoke("AddEnemie");
	}

	// a car put on the road as AddEnemie puts it
	static Enemie Car (float x, float z, float speed) {
		// The test uses the third template, Sedan, placed at the given lane and depth.
		GameObject go = (GameObject)GameObject.Instantiate(Host.game.enemiesPrefab[2], new Vector3(x, 0f, z), Quaternion.identity);
		go.transform.parent = Host.game.enemiesRoot;
		Enemie car = go.GetComponent<Enemie>();
		// Both speeds are set, so the car holds the given speed rather than the value it was made
		// with.
		car.speedForward = car.speedForwardNew = speed;
		return car;
	}

	static List<Transform> Cars () { return Host.game.enemiesRoot.Cast<Transform>().ToList(); }
	static float X () { return Host.game.player.transform.position.x; }
	static int Score () { return int.Parse(Host.game.txtScore.text); }

	/// <summary>
	/// A stopped car sits in the player's starting lane, 15 ahead. A wait of 0.6 s (18 frames)
	/// brings it into the player's box.
	/// </summary>
	static string Crash () {
		NewGame();
		Car(-2.64f, 15f, 0f);
		return Do("wait 0.6");
	}

	[Fact]
	public void MainMenuShowsTheSavedControlAndNameAndOneBannerAfterASecond () {
		// The first banner is not there after about half a second, but it is there after 1.1 s
		// more.
		string s = Play("wait 0.5");
		Assert.Contains("menus=menuMain ", s);
		Assert.Contains("control=TILT", s);
		Assert.Contains("banners=0", s);
		Assert.Equal("Player", Host.game.playerName);
		Assert.Contains("banners=1", Do("wait 0.6"));
		PlayerPrefs.SetString("CONTROL", "TOUCH");
		PlayerPrefs.SetString("PLAYER_NAME", "Ann");
		// A restart reloads the scene, so the preferences changed above are read again.
		Assert.Contains("control=TOUCH", Do("press btnRestart"));
		Assert.Equal("Ann", Host.game.playerName);
		Assert.Contains("banners=1", Do("wait 1.1"));
	}

	[Fact]
	public void TypedNewGameCountsDownWithAShrinkingTextThenPlays () {
		System.Console.SetIn(new StringReader("press btnNewGame\nwait 0.9\nwait 0.9\nwait 1\n"));
		StringWriter screen = new StringWriter();
		System.Console.SetOut(screen);
		Host.Main();
		string[] lines = screen.ToString().Split('\n');
		// Ten frames after the press, the countdown shows 3 at a scale of 0.97.
		Assert.Contains("menus= countdown=3@0.97 ", lines[1]);
		Assert.Contains("countdown=2@", lines[2]);
		Assert.Contains("countdown=1@", lines[3]);
		Assert.Contains("state=2 ", lines[4]);
		Assert.Contains("tilt=on", lines[4]);
		Assert.NotEqual(0f, Host.game.player.wheelFrontLeft.transform.rotation.x);
	}

	[Fact]
	public void TouchModeShowsTheSwipeHintForThreeSecondsAndSpeedsUp () {
		PlayerPrefs.SetString("CONTROL", "TOUCH");
		string s = Play("press btnNewGame", "wait 3");
		Assert.Contains("swipe=on tilt=off", s);
		Assert.True(Host.game.playerSpeed > 20f);
		Assert.Contains("swipe=off", Do("wait 3"));
	}

	[Fact]
	public void ScoreGrowsWithSpeedAndTimeAsTheRoadScrollsAndWraps () {
		NewGame();
		int before = Score();
		Do("wait 1");
		int slow = Score() - before;
		// Road1 and ground1 start at z = 0, so being beyond 400 after a second shows they were
		// moved past the other pieces.
		Assert.True(Host.game.road1.transform.position.z > 400f && Host.game.ground1.transform.position.z > 400f);
		Do("hold UpArrow 8");
		before = Score();
		Do("hold UpArrow 1");
		// The score per second at the higher speed must be more than twice the score at the
		// starting speed.
		Assert.True(slow >= 3 && Score() - before > 2 * slow);
	}

	[Fact]
	public void ArrowsAndTouchZonesChangeTheSpeedBetweenItsLimitsAndThePitchFollows () {
		NewGame();
		// Nine seconds of UpArrow reach the top speed of 60, and the pitch follows at 1.3.
		Assert.Contains("speed=60 ", Do("hold UpArrow 9"));
		Assert.Equal(1.3f, Host.game.soundHighAccel.pitch, 3);
		Assert.Contains("speed=20 ", Do("hold DownArrow 2"));
		Assert.Equal(0.3f, Host.game.soundHighAccel.pitch, 3);
		// A touch near the right edge (1200 of 1280 px) raises the speed, and one near the left
		// edge lowers it.
		Assert.Contains("speed=30 ", Do("touch 1200 100 2"));
		Assert.Contains("speed=20 ", Do("touch 100 100 1"));
	}

	[Fact]
	public void TiltModeSteersByArrowsAndTiltWithinTheRoad () {
		NewGame();
		// One second of RightArrow moves the player from -2.64 to -1.57.
		Assert.Contains("x=-1.57 ", Do("hold RightArrow 1"));
		Do("hold LeftArrow 0.5");
		Assert.True(X() < -4f && X() > -8f);
		// A full left tilt for two seconds stops at -14.08, past the leftmost lane but no further.
		Assert.Contains("x=-14.08 ", Do("tilt -1", "wait 2"));
	}

	[Fact]
	public void TouchModeSwipesMoveOneLaneAndNotPastTheEdges () {
		PlayerPrefs.SetString("CONTROL", "TOUCH");
		NewGame();
		// The player already starts in the rightmost lane, so a right swipe leaves x at -2.64.
		Assert.Contains("x=-2.64 ", Do("swipe right", "wait 1"));
		Assert.Contains("x=-6.13 ", Do("swipe left", "wait 1"));
		// Three left swipes from -6.13 need only two lanes, so the last swipe is held at -13.07.
		Assert.Contains("x=-13.07 ", Do("swipe left", "swipe left", "swipe left", "wait 1"));
		Assert.Contains("x=-9.7 ", Do("swipe right", "wait 1"));
	}

	[Fact]
	public void ACarComesEveryOneAndAHalfSecondsInALaneAtTheHorizon () {
		Play("press btnNewGame", "wait 3", "hold UpArrow 5");
		HashSet<Transform> seen = new HashSet<Transform>(Cars());
		int before = seen.Count;
		Input.held.Add(KeyCode.UpArrow);
		// Ninety frames make 3 s, so with a 1.5 s interval exactly two new cars appear.
		for (int frame = 0; frame < 90; frame++) {
			Host.Run(Host.step);
			// HashSet.Add is true only the first time, so only new cars are checked for lane and
			// depth.
			foreach (Transform car in Cars().Where(seen.Add)) {
				Assert.Contains(car.position.x, lanes);
				Assert.True(car.position.z > 195f && car.position.z <= 200f);
			}
		}
		Input.held.Clear();
		Assert.Equal(2, seen.Count - before);
	}

	[Fact]
	public void CarsDriftByTheSpeedDifferenceGoPastTheEndsAndBlockTheHorizon () {
		NewGame();
		// In one second this car moves from 100 to 105 with speed 25, which shows drift of the
		// car's speed minus the player's 20. The cars at 199 and -39 drift out past the ends.
		Enemie slow = Car(-9.7f, 100f, 25f);
		Car(-6.13f, 199f, 30f);
		Car(-2.64f, -39f, 10f);
		Do("wait 1");
		Assert.Equal(new[] { slow.transform }, Cars());
		Assert.Equal(105f, slow.transform.position.z, 1);
		// One car at the horizon in every lane leaves AddEnemie no room, so the count stays at 1 +
		// 4 = 5.
		foreach (float x in lanes) Car(x, 199f, 20f);
		Host.game.SendMessage("AddEnemie");
		Assert.Equal(5, Cars().Count);
	}

	[Fact]
	public void ACarBrakesBehindASlowerOneWithItsStopLightsOn () {
		NewGame();
		Car(-9.7f, 110f, 20f);
		Enemie behind = Car(-9.7f, 100f, 30f);
		Do("wait 0.3");
		// Within 0.3 s, the faster car behind aims for 18, below the front car's 20.
		Assert.Equal(18f, behind.speedForwardNew, 3);
		Assert.True(behind.stopLightLeft.activeSelf && behind.stopLightRight.activeSelf);
		Do("wait 1");
		Assert.Equal(18f, behind.speedForward, 3);
		Assert.False(behind.stopLightLeft.activeSelf);
	}

	[Fact]
	public void ACarChangesLaneAfterFiveToTenSecondsWithItsTurnLightBlinking () {
		NewGame();
		Enemie car = Car(-13.07f, 50f, 20f);
		bool blinked = false, dark = false;
		for (int i = 0; i < 120; i++) {
			Do("wait 0.1");
			// For the first five seconds (50 waits of 0.1 s) the car must not leave its lane.
			if (i < 50) Assert.Equal(-13.07f, car.transform.position.x);
			blinked |= car.turnLightRight.activeSelf;
			// Seeing the turn light off while the car is between the two lanes shows that it
			// blinks rather than staying lit.
			dark |= !car.turnLightRight.activeSelf && car.transform.position.x > -13f && car.transform.position.x < -9.8f;
		}
		Assert.Equal(-9.7f, car.transform.position.x);
		Assert.True(blinked && dark && !car.turnLightRight.activeSelf);
	}

	[Fact]
	public void EdgeLaneCarsTurnInwardUnlessACarIsBeside () {
		NewGame();
		Enemie left = Car(-13.07f, 50f, 20f);
		Enemie right = Car(-2.64f, 100f, 20f);
		Enemie blocked = Car(-13.07f, 150f, 20f);
		Car(-9.7f, 150f, 20f);
		Do("wait 0.1");
		// Lane changes are started directly here, rather than waiting the five to ten seconds.
		foreach (Enemie car in new[] { left, right, blocked }) car.SendMessage("StartChangeLane");
		Do("wait 2");
		Assert.Equal(-9.7f, left.transform.position.x);
		Assert.Equal(-6.13f, right.transform.position.x);
		Assert.Equal(-13.07f, blocked.transform.position.x);
	}

	[Fact]
	public void EveryNinetySecondsOfPlayTheSkyRocksAndGroundChangeAndChangeBack () {
		NewGame();
		// After 90 s of play, the sky and rocks have changed but the B grounds are not yet shown.
		Assert.Contains("ground=111000 sky=sky2 rocks=off", Do("wait 90"));
		Assert.Contains("ground=000111 sky=sky2 rocks=off", Do("wait 25"));
		Assert.Contains("sky=sky1 rocks=on", Do("wait 65"));
		Assert.Contains("ground=111000 sky=sky1 rocks=on", Do("wait 25"));
	}

	[Fact]
	public void ACrashStopsTheRunAndShowsTheGameOverMenuAndTheInterstitialOnce () {
		string s = Crash();
		// Right after the crash the state is 5 and no menu is shown. The game-over menu comes
		// about three seconds later.
		Assert.Contains("state=5 menus= ", s);
		Assert.Contains("volume=0 crash=on explosion=on", s);
		s = Do("wait 3");
		Assert.Contains("menus=menuGameOver ", s);
		Assert.Contains("gameover=Player/" + Score() + " ", s);
		Assert.Contains("interstitial=on", s);
		Host.game.SendMessage("ShowInterstitial");
		// The interstitial was shown once and not loaded again, so a second call only logs that it
		// is not ready.
		Assert.Contains("Interstitial is not ready yet.", log.ToString());
	}

	[Fact]
	public void TheNameTypedOnTheKeyboardIsShownAndSaved () {
		Crash();
		Assert.Contains("gameover=Bob Lee/", Do("wait 3", "press btnInputName", "type Bob Lee"));
		Assert.Equal("Bob Lee", PlayerPrefs.GetString("PLAYER_NAME"));
	}

	[Fact]
	public void RestartWithSaveKeepsTheScoreAndRestartDoesNot () {
		Crash();
		Do("wait 3");
		int score = Score();
		Assert.Contains("state=0 menus=menuMain ", Do("press btnRestartWithSave"));
		// A restart with save puts the run's score in the first board slot.
		Assert.Equal(score, PlayerPrefs.GetInt("HighScore1score"));
		Crash();
		Assert.Contains("state=0 menus=menuMain ", Do("wait 3", "press btnRestart"));
		// A plain restart leaves no second entry.
		Assert.False(PlayerPrefs.HasKey("HighScore2score"));
	}

	[Fact]
	public void TheLeaderboardShowsSavedScoresAndClears () {
		Crash();
		Do("wait 3");
		string row = "board=1/Player/" + Score() + " ";
		string s = Do("press btnScoreWithSave");
		Assert.Contains("menus=menuScores ", s);
		Assert.Contains(row, s);
		Assert.Contains("menus=menuMain ", Do("press btnExit"));
		Assert.Contains(row, Do("press btnScore"));
		Host.scores.ClearLeaderBoard();
		// Clearing removes the saved rows, so the board rebuilt by the next visit is empty.
		Assert.Contains("board= ", Do("press btnExit", "press btnScore"));
	}

	[Fact]
	public void TheBoardKeepsTheTenBestInOrder () {
		// The board works without a scene, reading and writing PlayerPrefs only.
		HighScoreManager board = new HighScoreManager();
		board.SaveHighScore("A", 100);
		board.SaveHighScore("B", 50);
		board.SaveHighScore("C", 75);
		Assert.Equal("A C B", string.Join(" ", board.GetHighScore().Select(s => s.name)));
		for (int i = 0; i < 7; i++) board.SaveHighScore("D" + i, 10);
		board.SaveHighScore("E", 5);
		board.SaveHighScore("F", 60);
		// Only the ten best are kept: E's 5 falls off, F's 60 goes between C and B, and the equal
		// 10s stay in the order they were saved.
		Assert.Equal("A C F B D0 D1 D2 D3 D4 D5", string.Join(" ", board.GetHighScore().Select(s => s.name)));
		Assert.Equal(new[] { 100, 75, 60, 50 }, board.GetHighScore().Take(4).Select(s => s.score));
	}

	[Fact]
	public void OptionsSwitchAndSaveTheControl () {
		Assert.Contains("menus=menuOptions ", Play("press btnOptions"));
		Assert.Contains("control=TOUCH", Do("press btnTilt"));
		Assert.Equal("TOUCH", PlayerPrefs.GetString("CONTROL"));
		Assert.Contains("control=TILT", Do("press btnTilt"));
		Assert.Equal("TILT", PlayerPrefs.GetString("CONTROL"));
	}

	[Fact]
	public void EscapeQuitsOnlyOnTheMainMenu () {
		// During play, Escape does not quit. The restart below returns to the main menu, where it
		// does.
		Play("press btnNewGame", "hold Escape 0.1");
		Assert.False(Application.quit);
		Do("press btnRestart", "hold Escape 0.1");
		Assert.True(Application.quit);
	}

	[Fact]
	public void TheCoinAnimatesOnlyInViewAndTurnsOffWithoutAnAnimator () {
		Assert.Contains("coin=on", Play());
		Assert.Contains("coin=off", Do("press btnNewGame"));
		// A coin made with no animator is disabled within a frame and logs a request for one.
		tk2dTileMapDemoCoin bare = new GameObject("Coin").AddComponent<tk2dTileMapDemoCoin>();
		Do("wait 0.1");
		Assert.False(bare.enabled);
		Assert.Contains("Coin - Assign animator", log.ToString());
	}
}
