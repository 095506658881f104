// The host's part, which Unity plays on the phone: it builds the scene "Scene1" as the inspector wires it, runs frames
// at a fixed step, takes the player's input as typed lines and prints what the screen shows. Log lines go to stderr.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the game's one scene as a fixed set of objects, drives it one engine frame at a time,
/// turns each typed command into engine input, and prints the visible state as a single line. The
/// static fields keep the components that Show reads after the scene is built.
/// </summary>
public static class Host {
	/// <summary>
	/// Every frame is exactly 1/30 s, so a wait of S seconds runs S * 30 frames.
	/// </summary>
	public const float step = 1f / 30f;
	public static GameController game;
	public static AdMobManager ads;
	public static HighScoreManager scores;
	/// <summary>
	/// This is the coin's animator, kept so that Show can report whether it is enabled.
	/// </summary>
	public static tk2dSpriteAnimator coin;

	public static void Main () {
		Start();
		Console.WriteLine(Show());
		// The loop stops at the end of input or once the game has called Application.Quit.
		for (string line; !Application.quit && (line = Console.ReadLine()) != null; ) {
			try {
				Do(line);
			} catch (Exception e) {
				Console.Error.WriteLine("Can't do '" + line + "': " + e.Message);
			}
			Console.WriteLine(Show());
		}
	}

	/// <summary>
	/// Start is also called by the tests for each new run. It clears the quit flag and reloads
	/// Scene1, which throws away the objects of any earlier scene.
	/// </summary>
	public static void Start () {
		Application.quit = false;
		Application.levels["Scene1"] = BuildScene1;
		Application.LoadLevel("Scene1");
		// LoadLevel only marks the level. This one frame is what builds Scene1 and gives its
		// behaviours their first Awake, Start and Update, so Show has objects to read.
		Run(step);
	}

	/// <summary>
	/// The frame count is rounded, so 0.5 s gives 15 frames and 0.1 s gives 3. A quit stops the run
	/// partway.
	/// </summary>
	public static void Run (float seconds) {
		for (int i = 0; i < Math.Round(seconds / step) && !Application.quit; i++) PlayerLoop.Frame(step);
	}

	/// <summary>
	/// A command with too few words fails with an index error, and a bad number fails in
	/// float.Parse. Main catches both.
	/// </summary>
	public static void Do (string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.Length == 0 ? "" : w[0]) {
			// The word after press names the method sent to the controller's object, as a menu
			// button would call it. One frame follows.
			case "press": game.SendMessage(w[1]); Run(step); break;
			case "wait": Run(Number(w[1])); break;
			case "hold":
				// Enum.Parse throws for a name that KeyCode does not contain.
				KeyCode key = Enum.Parse<KeyCode>(w[1]);
				// The key counts as pressed down only in the first frame, because each frame
				// copies held into heldBefore when it ends.
				Input.held.Add(key);
				Run(Number(w[2]));
				Input.held.Remove(key);
				break;
			// The tilt stays until the next tilt command, unlike a touch or a held key.
			case "tilt": Input.acceleration = new Vector3(Number(w[1]), 0f, 0f); break;
			case "touch":
				// X and Y are screen pixels, where 0..1280 is the width and 0..720 the height. The
				// finger rests for S seconds and then lifts.
				Input.touches.Add(new Vector2(Number(w[1]), Number(w[2])));
				Run(Number(w[3]));
				Input.touches.Clear();
				break;
			case "swipe":
				// Eleven frames move the finger from the screen's centre by 3% of the width each
				// frame. Going right, it travels from 640 to 1024 px, so it passes the 20 px swipe
				// threshold by the second frame (38.4 px). The frame after it lifts ends the
				// swipe.
				for (int i = 0; i <= 10; i++) {
					Input.touches.Clear();
					Input.touches.Add(new Vector2(Screen.width * (0.5f + (w[1] == "left" ? -0.03f : 0.03f) * i), Screen.height * 0.5f));
					Run(step);
				}
				Input.touches.Clear();
				Run(step);
				break;
			case "type":
				if (TouchScreenKeyboard.current != null) {
					// Trimming and then cutting four characters removes the word "type" but keeps
					// inner spaces, so "type  Bob Lee" gives "Bob Lee". With no keyboard open, the
					// text is dropped.
					TouchScreenKeyboard.current.text = line.Trim().Substring(4).Trim();
					TouchScreenKeyboard.current.done = true;
				}
				// Three frames give the game time to see that the keyboard is done.
				Run(0.1f);
				break;
			case "": break;
			default: Console.Error.WriteLine("Commands: press NAME, wait S, hold KEY S, tilt X, touch X Y S, swipe left|right, type TEXT"); break;
		}
	}

	static float Number (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static string F (float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
	static string On (bool b) { return b ? "on" : "off"; }
	static string On (GameObject go) { return On(go.activeInHierarchy); }

	/// <summary>
	/// All the values go on one line of key=value pairs separated by spaces. Entries that are
	/// hidden are left out, and numbers have at most two decimals.
	/// </summary>
	public static string Show () {
		List<string> s = new List<string> { "t=" + F(Time.time), "state=" + GameController.gameState };
		Transform[] menus = { game.menuMain, game.menuScores, game.menuPause, game.menuGameOver, game.menuOptions };
		// Only the names of active menus are listed, so the list is empty while the game is
		// playing.
		s.Add("menus=" + string.Join(",", menus.Where(m => m.gameObject.activeInHierarchy).Select(m => m.name)));
		// The countdown's text is followed by its current x scale.
		if (game.txtStartText.gameObject.activeInHierarchy) s.Add("countdown=" + game.txtStartText.text + "@" + F(game.txtStartText.scale.x));
		s.Add("score=" + game.txtScore.text);
		s.Add("control=" + game.txtControl.text);
		if (game.menuGameOver.gameObject.activeInHierarchy) s.Add("gameover=" + game.txtGameOverName.text + "/" + game.txtGameOverScore.text);
		if (game.menuScores.gameObject.activeInHierarchy) {
			// The container's children are read in order, and each run of three becomes one board
			// row joined by "/".
			tk2dTextMesh[] rows = scores.container.transform.Cast<Transform>().Select(t => t.GetComponent<tk2dTextMesh>()).ToArray();
			s.Add("board=" + string.Join(",", rows.Chunk(3).Select(r => string.Join("/", r.Select(t => t.text)))));
		}
		s.Add("x=" + F(game.player.transform.position.x));
		s.Add("speed=" + F(game.playerSpeed));
		foreach (Transform car in game.enemiesRoot) {
			Enemie e = car.GetComponent<Enemie>();
			GameObject[] lights = { e.stopLightLeft, e.stopLightRight, e.turnLightLeft, e.turnLightRight };
			// Each car shows x/z/speed followed by four digits for its lights: stop left, stop
			// right, turn left, turn right.
			s.Add("car=" + F(car.position.x) + "/" + F(car.position.z) + "/" + F(e.speedForward) + "/" + string.Concat(lights.Select(l => l.activeSelf ? "1" : "0")));
		}
		s.Add("road=" + string.Join("/", new[] { game.road1, game.road2, game.road3 }.Select(r => F(r.transform.position.z))));
		GameObject[] grounds = { game.ground1, game.ground2, game.ground3, game.ground1B, game.ground2B, game.ground3B };
		// The six digits are ground 1 to 3 and then their B versions, 1 for active.
		s.Add("ground=" + string.Concat(grounds.Select(g => g.activeSelf ? "1" : "0")));
		s.Add("sky=" + game.skybox.material.name);
		s.Add("rocks=" + On(game.rocksInBackground));
		s.Add("swipe=" + On(game.swipe));
		s.Add("tilt=" + On(game.tiltGUI[0]));
		// This counts the banners on screen, not the banners that have been created.
		s.Add("banners=" + GoogleMobileAds.Api.Ad.onScreen.OfType<GoogleMobileAds.Api.BannerView>().Count());
		s.Add("interstitial=" + On(ads.interstitial.isShowing));
		s.Add("pitch=" + F(game.soundHighAccel.pitch));
		s.Add("volume=" + F(game.soundHighAccel.volume));
		s.Add("crash=" + On(game.soundCrush.isPlaying));
		// A spawned explosion is found by its name, which is the prefab's name with "(Clone)"
		// added.
		s.Add("explosion=" + On(PlayerLoop.objects.Any(o => o.name == game.explosion.name + "(Clone)")));
		s.Add("coin=" + On(coin.enabled));
		return string.Join(" ", s);
	}

	/// <summary>
	/// The parent is set before the position, so x and z are measured from the parent.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, float x = 0f, float z = 0f, bool active = true) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, 0f, z);
		go.SetActive(active);
		return go;
	}

	static tk2dTextMesh Text (string name, Transform parent = null, bool active = true) {
		return Make(name, parent, 0f, 0f, active).AddComponent<tk2dTextMesh>();
	}

	/// <summary>
	/// The box is 2 wide, 3 high and 5 long, centred 0.5 above the car's origin. The player and the
	/// traffic cars share it.
	/// </summary>
	static void Box (GameObject car) {
		BoxCollider box = car.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 0.5f, 0f);
		box.size = new Vector3(2f, 3f, 5f);
	}

	/// <summary>
	/// All four lights start inactive. Taking the car out of the scene leaves it as a template that
	/// only Instantiate copies.
	/// </summary>
	static GameObject Car (string name) {
		GameObject car = Make(name);
		Box(car);
		Enemie e = car.AddComponent<Enemie>();
		e.stopLightLeft = Make("StopLightLeft", car.transform, -0.8f, -2.5f, false);
		e.stopLightRight = Make("StopLightRight", car.transform, 0.8f, -2.5f, false);
		e.turnLightLeft = Make("TurnLightLeft", car.transform, -0.9f, 2.5f, false);
		e.turnLightRight = Make("TurnLightRight", car.transform, 0.9f, 2.5f, false);
		return PlayerLoop.Prefab(car);
	}

	/// <summary>
	/// This is run by the engine at the start of the frame after LoadLevel("Scene1").
	/// </summary>
	static void BuildScene1 () {
		GameObject controller = Make("GameController");
		game = controller.AddComponent<GameController>();
		ads = controller.AddComponent<AdMobManager>();
		scores = controller.AddComponent<HighScoreManager>();
		game.hightScoresManager = scores;

		// The player starts at x = -2.64, which is the last entry of playerTrackPos.
		GameObject car = Make("Player", null, -2.64f);
		Box(car);
		game.player = car.AddComponent<PlayerManager>();
		game.player.gameController = game;
		game.player.wheelFrontLeft = Make("WheelFrontLeft", car.transform, -0.9f, 1.5f);
		game.player.wheelFrontRight = Make("WheelFrontRight", car.transform, 0.9f, 1.5f);
		game.player.wheelBackLeft = Make("WheelBackLeft", car.transform, -0.9f, -1.5f);
		game.player.wheelBackRight = Make("WheelBackRight", car.transform, 0.9f, -1.5f);
		game.playerTrackPos = new float[] { -13.07f, -9.7f, -6.13f, -2.64f };
		game.enemiesRoot = Make("Enemies").transform;
		game.enemiesPrefab = new GameObject[] { Car("Limo"), Car("Pickup"), Car("Sedan") };

		// The road, ground and B ground pieces are placed 151.9 apart along z, in sets of three.
		game.road1 = Make("Road1", null, -7.85f, 0f);
		game.road2 = Make("Road2", null, -7.85f, 151.9f);
		game.road3 = Make("Road3", null, -7.85f, 303.8f);
		game.ground1 = Make("Ground1", null, 0f, 0f);
		game.ground2 = Make("Ground2", null, 0f, 151.9f);
		game.ground3 = Make("Ground3", null, 0f, 303.8f);
		// The B grounds start hidden, so Show's ground value begins as 111000.
		game.ground1B = Make("Ground1B", null, 0f, 0f, false);
		game.ground2B = Make("Ground2B", null, 0f, 151.9f, false);
		game.ground3B = Make("Ground3B", null, 0f, 303.8f, false);
		game.rocksInBackground = Make("RocksInBackground");
		game.sky1 = new Material { name = "sky1" };
		game.sky2 = new Material { name = "sky2" };
		game.skybox = Make("Camera").AddComponent<Skybox>();
		game.skybox.material = game.sky1;
		game.soundHighAccel = Make("SoundHighAccel").AddComponent<AudioSource>();
		game.soundCrush = Make("SoundCrush").AddComponent<AudioSource>();
		game.explosion = PlayerLoop.Prefab(Make("Explosion"));
		Make("EasyTouch").AddComponent<EasyTouch>();

		game.menuMain = Make("menuMain").transform;
		game.menuScores = Make("menuScores").transform;
		// The pause and options menus start inactive, while the other menus start active.
		game.menuPause = Make("menuPause", null, 0f, 0f, false).transform;
		game.menuGameOver = Make("menuGameOver").transform;
		game.menuOptions = Make("menuOptions", null, 0f, 0f, false).transform;
		game.swipe = Make("Swipe", null, 0f, 0f, false);
		game.touchGUI = new GameObject[] { Make("TouchGUI", null, 0f, 0f, false) };
		game.tiltGUI = new GameObject[] { Make("Gas", null, 0f, 0f, false), Make("Brake", null, 0f, 0f, false) };
		game.txtScore = Text("txtScore");
		game.txtStartText = Text("txtStartText", null, false);
		game.txtGameOverName = Text("txtGameOverName", game.menuGameOver);
		game.txtGameOverScore = Text("txtGameOverScore", game.menuGameOver);
		game.txtControl = Text("txtControl", game.menuOptions);

		// The three text templates give the number, name and score cells of a board row.
		scores.numberPrefab = PlayerLoop.Prefab(Text("Number").gameObject);
		scores.namePrefab = PlayerLoop.Prefab(Text("Name").gameObject);
		scores.scorePrefab = PlayerLoop.Prefab(Text("Score").gameObject);
		scores.container = Make("Container", game.menuScores);

		// The coin is a child of menuMain, so it leaves the view whenever the main menu is hidden.
		GameObject coinSprite = Make("Coin", game.menuMain);
		coin = coinSprite.AddComponent<tk2dSpriteAnimator>();
		coinSprite.AddComponent<tk2dTileMapDemoCoin>().animator = coin;
	}
}
