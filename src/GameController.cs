/*
 * Runs an endless lane-based driving game with a main menu, a 3-2-1 countdown, and then per-frame
 * play. During play the road, the ground and enemy cars scroll toward the player at the player's
 * speed, while the player steers by tilt or swipes between four lanes. The static gameState
 * integer drives Update: 1 runs the countdown, PLAY scrolls and steers, and other values leave the
 * scene frozen. A repeating timer spawns enemies only during play. A trigger on PlayerManager
 * calls PlayerHit, which stops play and shows the game-over menu three seconds later. Menu buttons
 * save scores through HighScoreManager via PlayerPrefs and reload the scene to restart.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
    
	//PUBLIC VARIABLES
	public ArrayList enemies;
	public PlayerManager player;
	public AudioSource soundHighAccel;
	public AudioSource soundCrush;
	public GameObject[] enemiesPrefab;
	public Transform enemiesRoot;
	public GameObject rocksInBackground;
	public HighScoreManager hightScoresManager;
	public Transform menuMain;
	public Transform menuScores;
	public Transform menuPause;
	public Transform menuGameOver;
	public Transform menuOptions;
	public GameObject swipe;
	
	public GameObject road1;
	public GameObject road2;
	public GameObject road3;
	
	public GameObject ground1;
	public GameObject ground2;
	public GameObject ground3;
	public GameObject ground1B;
	public GameObject ground2B;
	public GameObject ground3B;
	
	public GameObject explosion;

	public Material sky1;
	public Material sky2;
	public Skybox skybox;
	
	public GameObject[] touchGUI;
	public GameObject[] tiltGUI;
	
	public tk2dTextMesh txtScore;
	public tk2dTextMesh txtStartText;
	public tk2dTextMesh txtGameOverName;
	public tk2dTextMesh txtGameOverScore;
	public tk2dTextMesh txtControl;
	
	//PRIVATE VARIABLES
	private int activeLevel = 0;
	private float timeLevelActive = 0f;
	
	/// <summary>
	/// Also the scroll rate in world units per second for the road, ground and enemies.
	/// UpdatePlayer keeps it between playerSpeedMin and playerSpeedMax.
	/// </summary>
	public float playerSpeed = 20f; //as miles per hour
	/// <summary>
	/// Holds the previous frame's speed, and the per-frame change tips the car's x rotation; for
	/// example, gaining 0.1 in one frame gives -0.5 degrees.
	/// </summary>
	private float playerPrevSpeed = 20f; //for rotation x
	private float playerSpeedMin = 20f;
	private float playerSpeedMax = 60f;
	private float playerXSpeed = 10f;
	
	/// <summary>
	/// Static, so it outlives a scene reload, which is why Start resets it to 0. This class sets 0
	/// at start, 1 during the countdown, PLAY during play, 4 on the score or options screens and 5
	/// after a crash.
	/// </summary>
	static public int gameState = 0;
	public const int PLAY = 2; //the play state
	
	private int score = 0;
	private float scoreTime = 0f;
	private float enemieStartPosZ = 200f;
	/// <summary>
	/// Horizontal bounds used only by tilt steering; lane mode moves between playerTrackPos entries
	/// instead.
	/// </summary>
	private float minX = -14.08f;
	private float maxX = -1.57f;
	private float timeForLevelChange = 90f; //in seconds
	
	private float trackDelta = 2f; //road track width
	
	private float deltaX = 0f;
	private bool isPause = false;
	private bool isTilt;
	
	public string playerName;
	/// <summary>
	/// Set once a swipe has produced a lane change, so the rest of that gesture, including its end,
	/// moves the car no further.
	/// </summary>
	private bool swipeConsumed;
	/// <summary>
	/// Target position that the car eases toward each frame in lane mode.
	/// </summary>
	private Vector3 newPlayerPos;
	
	private int playerTrack = 0; //0 - leftmost ... 3 - rightmost
	/// <summary>
	/// Needs at least four x positions, indexed by playerTrack from 0 to 3.
	/// </summary>
	public float[] playerTrackPos;
	
	private TouchScreenKeyboard keyboard;

	// Use this for initialization
	void Start () {
		// Reset here because the static value survives restarts done with Application.LoadLevel.
		gameState = 0;
		playerName = PlayerPrefs.GetString("PLAYER_NAME","Player");
		player.state = 0;
		// Fires every 1.5 seconds for the whole life of the scene; AddEnemie itself ignores calls
		// made outside play.
		InvokeRepeating("AddEnemie", 0f, 1.5f);
		UpdateControls(false);
		menuScores.gameObject.SetActive(false);
		menuGameOver.gameObject.SetActive(false);
		menuMain.gameObject.SetActive(true);
		EasyTouch.On_SwipeStart += On_SwipeStart;
		EasyTouch.On_Swipe += On_Swipe;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
		
		//CONTROLS
		string control = PlayerPrefs.GetString("CONTROL","TILT");
		if(control == "TILT") {
			txtControl.text = "TILT";
			txtControl.Commit();
			isTilt = true;
		} else {
			txtControl.text = "TOUCH";
			txtControl.Commit();
			isTilt = false;
		}
		newPlayerPos = player.transform.position;
		// Starts in the rightmost lane, and newPlayerPos keeps the car where it stands until the
		// first swipe.
		playerTrack = 3;
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) && menuMain.gameObject.activeInHierarchy) {
			Application.Quit();
		}
		// Countdown frames skip scoring and movement entirely.
		if(gameState == 1) { UpdateStartText(); return; }
		if(gameState == PLAY) {
			// At speed 20 the score grows 4 per second, and at the cap of 60 it grows 12 per
			// second; FloorToInt shows only whole points.
			scoreTime += Time.deltaTime * playerSpeed * 0.2f; // 0.2 give us score *10 as props for actual speed
			score = Mathf.FloorToInt(scoreTime);
			txtScore.text = "" + score;
			txtScore.Commit();
			UpdateGroundObjects();
			UpdateEnemiesPos();
			UpdatePlayer();
		}
	}
	
	void UpdateStartText () {
		// The text shrinks by 1 scale unit per second, so each digit lasts about 0.9 seconds
		// before falling under 0.1. It is then replaced by the next digit and its scale is reset
		// to 1.
		float downBy = 1f * Time.deltaTime;
		txtStartText.scale = new Vector3(txtStartText.scale.x - downBy, txtStartText.scale.y - downBy, txtStartText.scale.z - downBy);
		if(txtStartText.scale.x < 0.1) {
			if(txtStartText.text == "3") {
				txtStartText.text = "2";
				txtStartText.Commit();
				txtStartText.scale = new Vector3(1f,1f,1f);	
			} else if(txtStartText.text == "2") {
				txtStartText.text = "1";
				txtStartText.Commit();
				txtStartText.scale = new Vector3(1f,1f,1f);
			} else if(txtStartText.text == "1") { //countdown completed. Start game
				txtStartText.gameObject.SetActive(false);
				// StartGame sets gameState to PLAY, so Update stops calling this method.
				StartGame();
			}
		}
	}
	
	/// <summary>
	/// Tests whether any current touch lies in a zone of the bottom strip, where every zone needs y
	/// below 40% of the screen height. The pos value picks the x band: 4 is right of 70% of the
	/// width and 5 is left of 30%, and these two set the speed in tilt mode.
	/// </summary>
	bool CheckTouch (int pos) {
		bool result = false;
		for(int i = 0; i < Input.touchCount; i++) {
			if(result == false && pos == 0 && Input.GetTouch(i).position.x < Screen.width*0.2f && Input.GetTouch(i).position.y < Screen.height*0.4f) {
				result = true;
			}
			if(result == false && pos == 1 && Input.GetTouch(i).position.x > Screen.width*0.2f && Input.GetTouch(i).position.x < Screen.width*0.4f && Input.GetTouch(i).position.y < Screen.height*0.4f) {
				result = true;
			}
			if(result == false && pos == 2 && Input.GetTouch(i).position.x > Screen.width*0.8f && Input.GetTouch(i).position.y < Screen.height*0.4f) {
				result = true;	
			}
			if(result == false && pos == 3 && Input.GetTouch(i).position.x < Screen.width*0.8f && Input.GetTouch(i).position.x > Screen.width*0.6f && Input.GetTouch(i).position.y < Screen.height*0.4f) {
				result = true;	
			}
			if(result == false && pos == 4 && Input.GetTouch(i).position.x > Screen.width*0.7f  && Input.GetTouch(i).position.y < Screen.height*0.4f) {
				result = true;	
			}
			if(result == false && pos == 5 && Input.GetTouch(i).position.x < Screen.width*0.3f  && Input.GetTouch(i).position.y < Screen.height*0.4f) {
				result = true;	
			}
		}
		return result;
	}
	
	void On_SwipeStart(Gesture gesture) {
		swipeConsumed = false;
	}
	
	void On_Swipe(Gesture gesture) {
		// Only the first left or right classification of a swipe counts; later updates of the same
		// gesture are ignored.
		if(swipeConsumed) return;
		if(gesture.swipe == EasyTouch.SwipeType.Left) {
			swipeConsumed = true;
			UpdatePlayerTrack(-1);
		} else if (gesture.swipe == EasyTouch.SwipeType.Right) {
			swipeConsumed = true;
			UpdatePlayerTrack(1);
		}
	}
	
	void On_SwipeEnd(Gesture gesture) {
		// Handles swipes that ended before being classified; a swipe already acted on does nothing
		// here.
		if(swipeConsumed) return;
		if(gesture.swipe == EasyTouch.SwipeType.Left) {
			UpdatePlayerTrack(-1);
		} else if (gesture.swipe == EasyTouch.SwipeType.Right) {
			UpdatePlayerTrack(1);
		}
	}
	
	void UpdatePlayerTrack (int moveBy) {
		// Steps one lane within 0 to 3 and ignores a move past either edge. The target keeps the
		// car's current y and z.
		if(moveBy == -1 && playerTrack > 0) {
			playerTrack --;
			newPlayerPos = new Vector3(playerTrackPos[playerTrack], player.transform.position.y, player.transform.position.z);
		} else if (moveBy == 1 && playerTrack < 3){
			playerTrack ++;
			newPlayerPos = new Vector3(playerTrackPos[playerTrack], player.transform.position.y, player.transform.position.z);
		}
	}
	
	void UpdatePlayer () {
		float pAccel = 100f; //how fast change player move
		
		//EDITOR
		deltaX = Mathf.MoveTowards(deltaX,0f, Time.deltaTime*50f);
		// deltaX relaxes toward 0 at 50 per second just above, so the arrow keys must be held to
		// keep a sideways drift.
		if (Input.GetKey (KeyCode.LeftArrow)) {
			deltaX = Mathf.MoveTowards(deltaX, -1f*playerXSpeed, Time.deltaTime*pAccel);
		} 
		if (Input.GetKey (KeyCode.RightArrow)) {
			deltaX = Mathf.MoveTowards(deltaX, playerXSpeed, Time.deltaTime*pAccel);
		}
		Debug.Log("deltaX = " + deltaX);
		//END EDITOR
		
		if(isTilt) {
			// Adds tilt on top of the keys; for example, an acceleration.x of 0.1 over a 0.02
			// second frame adds 2, and the clamp below caps deltaX at plus or minus 10.
			deltaX += Input.acceleration.x*Time.deltaTime*pAccel*10;
		}
		deltaX = Mathf.Clamp(deltaX, -10f, 10f);
		
	
		if(isTilt) {
			// In tilt mode deltaX is a sideways speed in units per second, applied here and then
			// clamped to minX..maxX.
			float posX = player.transform.position.x + deltaX*Time.deltaTime;
			posX = Mathf.Clamp(posX, minX, maxX);
			player.transform.position = new Vector3(posX, player.transform.position.y, player.transform.position.z);
		} else {
			float playerTrackMoveSpeed = 8f;
			// Moves the fraction dt*8 of the remaining gap each frame. deltaX then becomes the
			// signed gap, so the car leans while changing lanes and straightens on arrival.
			player.transform.position = Vector3.Lerp(player.transform.position, newPlayerPos,Time.deltaTime*playerTrackMoveSpeed);
			deltaX = player.transform.position.x - newPlayerPos.x;
		}
		
		//EDITOR
		if (Input.GetKey (KeyCode.DownArrow) || (isTilt && CheckTouch(5)) ) {
			// In tilt mode the down key or the bottom-left zone brakes at 30 per second, and the
			// up key or the bottom-right zone accelerates at 10.
			playerSpeed -= 30 * Time.deltaTime;
		} 
		if (Input.GetKey (KeyCode.UpArrow) || (isTilt && CheckTouch(4)) ) {
			playerSpeed += 10 * Time.deltaTime;
		}
		// Touch mode has no gas control: +10 here and -5 below give a net +5 per second until the
		// cap of 60.
		if(!isTilt) { 
			playerSpeed += 10 * Time.deltaTime; //just keep speed
		}
		//END EDITOR 
		
		playerSpeed -= 5 * Time.deltaTime; //little automatic unpress of gas
		// In tilt mode with nothing held, speed falls 5 per second down to the floor of 20.
		playerSpeed = Mathf.Clamp (playerSpeed, playerSpeedMin, playerSpeedMax);
		player.transform.rotation = Quaternion.Euler((playerSpeed - playerPrevSpeed) * -5,deltaX*0.5f,deltaX*0.7f);
		playerPrevSpeed = playerSpeed;
		// Maps speed 20..60 to 0..1, then offsets it to an engine pitch of 0.3..1.3.
		float pitch = (playerSpeed - playerSpeedMin) / (playerSpeedMax - playerSpeedMin);
		pitch+= 0.3f;
		soundHighAccel.pitch = pitch;
	}
	
	void UpdateGroundObjects () {
		// Road pieces move back by speed*dt, and a piece that passes z -20 is moved ahead by 455.7
		// so the road loops without end.
		road1.transform.position = new Vector3(road1.transform.position.x,road1.transform.position.y, road1.transform.position.z - playerSpeed * Time.deltaTime);
		road2.transform.position = new Vector3(road2.transform.position.x, road2.transform.position.y, road2.transform.position.z - playerSpeed * Time.deltaTime);
		road3.transform.position = new Vector3(road3.transform.position.x, road3.transform.position.y, road3.transform.position.z - playerSpeed * Time.deltaTime);
		if(road1.transform.position.z < -20f) {
			road1.transform.position = new Vector3(road1.transform.position.x, road1.transform.position.y, road1.transform.position.z + 455.7f);
		}
		if(road2.transform.position.z < -20f) {
			road2.transform.position = new Vector3(road2.transform.position.x, road2.transform.position.y, road2.transform.position.z + 455.7f);
		}
		if(road3.transform.position.z < -20f) {
			road3.transform.position = new Vector3(road3.transform.position.x, road3.transform.position.y, road3.transform.position.z + 455.7f);
		}
		
		// The level alternates every timeForLevelChange seconds of play, swapping the visibility
		// of the rocks and the skybox.
		timeLevelActive += Time.deltaTime;
		if(timeLevelActive > timeForLevelChange) {
			if(activeLevel == 0) {
				activeLevel = 1;
				rocksInBackground.SetActive(false);
				skybox.material = sky2;
			} else {
				activeLevel = 0;
				rocksInBackground.SetActive(true);
				skybox.material = sky1;
			}
			timeLevelActive = 0f;
		}
		
		ground1.transform.position = new Vector3(ground1.transform.position.x,ground1.transform.position.y, ground1.transform.position.z - playerSpeed * Time.deltaTime);
		ground2.transform.position = new Vector3(ground2.transform.position.x, ground2.transform.position.y, ground2.transform.position.z - playerSpeed * Time.deltaTime);
		ground3.transform.position = new Vector3(ground3.transform.position.x, ground3.transform.position.y, ground3.transform.position.z - playerSpeed * Time.deltaTime);
		
		// Ground variants switch only when a piece wraps, so a level change replaces the ground
		// gradually as pieces recycle rather than all at once.
		if(ground1.transform.position.z < -20f) {
			if(activeLevel == 0) {
				ground1.SetActive(true);
				ground1B.SetActive(false);
			} else {
				ground1.SetActive(false);
				ground1B.SetActive(true);
			}
			ground1.transform.position = new Vector3(ground1.transform.position.x, ground1.transform.position.y, ground1.transform.position.z + 455.7f);
		}
		if(ground2.transform.position.z < -20f) {
			if(activeLevel == 0) {
				ground2.SetActive(true);
				ground2B.SetActive(false);
			} else {
				ground2.SetActive(false);
				ground2B.SetActive(true);
			}
			ground2.transform.position = new Vector3(ground2.transform.position.x, ground2.transform.position.y, ground2.transform.position.z + 455.7f);
		}
		if(ground3.transform.position.z < -20f) {
			if(activeLevel == 0) {
				ground3.SetActive(true);
				ground3B.SetActive(false);
			} else {
				ground3.SetActive(false);
				ground3B.SetActive(true);
			}
			ground3.transform.position = new Vector3(ground3.transform.position.x, ground3.transform.position.y, ground3.transform.position.z + 455.7f);
		}
		// The B copies follow their primaries each frame, so only the primaries are moved and
		// wrapped.
		ground1B.transform.position = ground1.transform.position;
		ground2B.transform.position = ground2.transform.position;
		ground3B.transform.position = ground3.transform.position;
	}

	float GetRandomEnemieXPos () {
		float posX = 0f;
		// With int bounds Random.Range excludes 4 and gives 0..3, one value per lane; 3 falls to
		// default.
		int random = Random.Range(0,4);
		switch(random) {
			case 0: {
				posX = -13.07f;
				break;
			}
			case 1: {
				posX = -9.7f;
				break;
			}
			case 2: {
				posX = -6.13f;
				break;
			}
			
			default: {
				posX = -2.64f;
				break;
			}
		}	
		return posX;
	}
	
	void AddEnemie () {
		// Spawning stops during menus, during the countdown and after a crash.
		if(gameState != PLAY || isPause) return;
		Vector3 posForward = new Vector3(GetRandomEnemieXPos(), 0f,enemieStartPosZ);
		Vector3 fwd = player.transform.TransformDirection (Vector3.forward);
		// The ray starts 10 units short of the spawn point and 0.5 up, and checks 20 units along
		// the player's forward. A new car is skipped when an Enemie is already near the spawn
		// point.
		Vector3 fwdDraw = new Vector3(posForward.x, 0.5f, posForward.z - 10f);
		Debug.DrawRay(fwdDraw, fwd * 20, Color.green, 3f);
		
		RaycastHit hit;
		if (Physics.Raycast(fwdDraw, fwd, out hit, 20)) {
			if(hit.transform.GetComponent<Enemie>()) {
				Debug.Log ("************************************************* HIT SOMEONE AT THE START");
				return;
			}
		}
		
		// UpdateEnemiesPos moves and removes the children of enemiesRoot. Each car gets its own
		// forward speed between 20 and 30.
		GameObject go = (GameObject)Instantiate(enemiesPrefab[Random.RandomRange(0,enemiesPrefab.Length)], posForward, Quaternion.identity);
		go.transform.parent = enemiesRoot.transform;
		Enemie goEn = go.GetComponent<Enemie>();
		goEn.speedForward = Random.RandomRange(20f, 30f);
		goEn.speedForwardNew = goEn.speedForward;
		
		// Prefabs whose names contain these words are placed again in a newly chosen lane; Pick
		// also sets y to 0.96.
		if(go.name.Contains("Limo")) {
			go.transform.position = new Vector3(GetRandomEnemieXPos(), 0f,enemieStartPosZ);
		}
		if(go.name.Contains("Pick")) {
			go.transform.position = new Vector3(GetRandomEnemieXPos(), .96f,enemieStartPosZ);
		}
		
	}

	void UpdateEnemiesPos () {
		foreach(Transform enemieTransform in enemiesRoot.transform) {
			Enemie goEn = enemieTransform.GetComponent<Enemie>();
			// Moves each car by relative speed: a car at 25 while the player drives 40 closes at
			// 15 per second, and if the player is slower the car pulls away.
			enemieTransform.transform.localPosition += new Vector3(0, 0,-1f* (playerSpeed - goEn.speedForward) * Time.deltaTime);
			// A car is removed once it is 40 behind or back past the spawn line at 200. Destroy
			// takes effect after the frame, so this child loop is not disturbed.
			if(enemieTransform.transform.localPosition.z < -40f) {
				Destroy(enemieTransform.gameObject);
			} else if(enemieTransform.transform.localPosition.z > enemieStartPosZ) {
				Destroy(enemieTransform.gameObject);
			}
			
		}
	}
	
	public void PlayerHit () {
		// isPause stops spawning, and gameState 5 stops Update from scrolling, so the scene
		// freezes.
		isPause = true;
		player.state = 0;
		gameState = 5;
		soundHighAccel.volume = 0f;
		soundCrush.Play();
		UpdateControls(false);
		// Places the explosion 1.3 above and 2 ahead of the car's local position.
		Vector3 posExplosion = new Vector3(player.transform.localPosition.x, player.transform.localPosition.y+1.3f, player.transform.localPosition.z+2f);
		GameObject go = (GameObject)Instantiate(explosion, posExplosion, Quaternion.identity);
		go.transform.localScale = new Vector3(3f, 3f, 3f);
		// Shows the game-over menu after 3 seconds.
		Invoke("ShowEndGameMenu", 3f);
	}
	
	public void ShowEndGameMenu () {
		txtGameOverScore.text = "" + score;
		txtGameOverScore.Commit();
		txtGameOverName.text = playerName;
		txtGameOverName.Commit();
		menuGameOver.gameObject.SetActive(true);
		// Needs a component on this GameObject with a ShowInterstitial method. With default
		// options, SendMessage logs an error if none responds.
		SendMessage("ShowInterstitial");
	}
	
	void HideSwipe () {
		swipe.SetActive(false);
	}
	
	void StartGame () {
		isPause = false;
		gameState = PLAY;
		player.state = 1;
		UpdateControls(true);
		txtStartText.gameObject.SetActive(false);
	}
	
	//events
	void btnNewGame () {
		// gameState 1 makes Update run UpdateStartText, which counts down from this 3.
		gameState = 1;
		menuMain.gameObject.SetActive(false);
		txtStartText.gameObject.SetActive(true);
		txtStartText.text = "3";
	}
	
	void btnRestartWithSave () {
		// The name and score reach HighScoreManager through PlayerPrefs, which SaveCurrScore reads
		// back.
		PlayerPrefs.SetString("PLAYER_NAME", playerName);
		PlayerPrefs.SetInt("PLAYER_SCORE", score);
		hightScoresManager.SaveCurrScore();
		btnRestart();
	}
	
	void btnRestart () {
	 	// Reloading the scene resets all instance state; Start then restores gameState and the
	 	// settings kept in PlayerPrefs.
	 	Application.LoadLevel("Scene1");
	}
	
	void btnScoreWithSave () {
		PlayerPrefs.SetString("PLAYER_NAME", playerName);
		PlayerPrefs.SetInt("PLAYER_SCORE", score);
		hightScoresManager.SaveCurrScore();
		btnScore();
	}
	
	void btnScore () {
		// Pauses spawning, and gameState 4 leaves Update doing nothing.
		isPause = true;
		gameState = 4;
		hightScoresManager.ShowScores();
		menuMain.gameObject.SetActive(false);
		menuGameOver.gameObject.SetActive(false);
		menuScores.gameObject.SetActive(true);
	}
	
	void btnOptions () {
		isPause = true;
		gameState = 4;
		menuMain.gameObject.SetActive(false);
		menuGameOver.gameObject.SetActive(false);
		menuOptions.gameObject.SetActive(true);
	}
	
	void btnTilt () {
		// Flips the stored control mode and applies it at once to the label and isTilt.
		string control = PlayerPrefs.GetString("CONTROL","TILT");
		if(control == "TILT") {
			control = "TOUCH";
		} else {
			control = "TILT";	
		}
		
		PlayerPrefs.SetString("CONTROL", control);
		if(control == "TILT") {
			txtControl.text = "TILT";
			txtControl.Commit();
			isTilt = true;
		} else {
			txtControl.text = "TOUCH";
			txtControl.Commit();
			isTilt = false;
		}
		
		UpdateControls(false);
	}
	
	/// <summary>
	/// Hides every touch and tilt widget first. When show is true, tilt mode shows its widgets and
	/// touch mode shows the swipe hint for 3 seconds.
	/// </summary>
	void UpdateControls (bool show) {
		for(int i = 0; i < touchGUI.Length; i++) {
			touchGUI[i].SetActive(false);
		}
		for(int i = 0; i < tiltGUI.Length; i++) {
			tiltGUI[i].SetActive(false);
		}
		if(!show) return;

		string control = PlayerPrefs.GetString("CONTROL","TILT");
		if(control == "TILT") {
			for(int i = 0; i < tiltGUI.Length; i++) {
				tiltGUI[i].SetActive(true);
			}
		} else {
			swipe.SetActive(true);
			Invoke("HideSwipe",3f);
		}
	}
	
	void btnInputName () {
		keyboard = TouchScreenKeyboard.Open(playerName);
		// Polls the on-screen keyboard every 0.05 seconds until NameEntered cancels the polling.
		InvokeRepeating("HandleKeyboardEvent", 0.05f, 0.05f);
	}

	void HandleKeyboardEvent() {
		if (keyboard != null) {
			// Update the string
			playerName = keyboard.text;
			
			if (keyboard.done) {
				// We're done; the player is finished editing
				keyboard = null;
				NameEntered();
			}
			else if (keyboard.wasCanceled) {
				// The keyboard was canceled
				keyboard = null;
				NameEntered();
			}
		}
		// Each poll stores and displays the current text, including the last one before polling
		// stops.
		PlayerPrefs.SetString("PLAYER_NAME", playerName);
		txtGameOverName.text = playerName;
		txtGameOverName.Commit();
	}
	
	void NameEntered () {
		CancelInvoke("HandleKeyboardEvent");
	}
	
	
}
