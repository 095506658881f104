/*
 * Keeps a top-ten leaderboard in PlayerPrefs under 1-based keys HighScore{i}name and
 * HighScore{i}score, and draws it as rows of text meshes. SaveCurrScore reads the name and score
 * that GameController stored under PLAYER_NAME and PLAYER_SCORE. It passes them to SaveHighScore,
 * which merges them into the sorted list. Reading stops at the first missing score key, so entries
 * must stay contiguous from 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighScoreManager : MonoBehaviour {
	private const int LeaderboardLength = 10; // set the leaderboard length as 10.

	public GameObject numberPrefab;
	public GameObject namePrefab; 
	public GameObject scorePrefab;
	public GameObject container;
	private float posYStart = 2.7f;
	private float posYDelta = -0.5f;

	void Start () {	}
	
	public void ShowScores () {
		if((numberPrefab != null) && (namePrefab != null) && (scorePrefab != null)) {
			GameObject nameEntry;
			GameObject scoreEntry;
			GameObject numberEntry;
			
			List<Scores> list = GetHighScore ();  // we have got the high Score list from the class HighScore, those are stored in PlayerPrefs
			// Rows start at y 2.7 and go down 0.5 each, so the tenth row sits at -1.8.
			float posYCurrent = posYStart;
			for (int i = 1; i <= list.Count; i++) {
				Debug.Log ("Highscore " + PlayerPrefs.GetString ("HighScore" + i + "name", string.Empty) + " " + PlayerPrefs.GetInt ("HighScore" + i + "score", 0));
				
				numberEntry = (GameObject)Instantiate(numberPrefab,new Vector3(-2.8f, posYCurrent, -1f),Quaternion.identity);
				nameEntry = (GameObject)Instantiate(namePrefab,new Vector3(-2.7f, posYCurrent, -1f),Quaternion.identity);
				scoreEntry = (GameObject)Instantiate(scorePrefab,new Vector3(2.4f, posYCurrent, -1f),Quaternion.identity);
				// Positions are set again after parenting so they are relative to container.
				numberEntry.transform.parent = container.transform;
				nameEntry.transform.parent = container.transform;
				scoreEntry.transform.parent = container.transform;
				numberEntry.transform.localPosition = new Vector3(-2.8f, posYCurrent, -1f);
				nameEntry.transform.localPosition = new Vector3(-2.7f, posYCurrent, -1f);
				scoreEntry.transform.localPosition = new Vector3(2.4f, posYCurrent, -1f);
				((numberEntry.GetComponent("tk2dTextMesh")) as tk2dTextMesh).text = "" + i;
				((numberEntry.GetComponent("tk2dTextMesh")) as tk2dTextMesh).Commit();
				((nameEntry.GetComponent("tk2dTextMesh")) as tk2dTextMesh).text = PlayerPrefs.GetString("HighScore" + i + "name", string.Empty);
				((nameEntry.GetComponent("tk2dTextMesh")) as tk2dTextMesh).Commit();
				((scoreEntry.GetComponent("tk2dTextMesh")) as tk2dTextMesh).text = "" + PlayerPrefs.GetInt("HighScore" + i + "score", 0);
				((scoreEntry.GetComponent("tk2dTextMesh")) as tk2dTextMesh).Commit();
				posYCurrent += posYDelta;
			}
		}
	}

	public void SaveCurrScore () {
		int score = PlayerPrefs.GetInt ("PLAYER_SCORE", 0);	// Get the score
		string name = PlayerPrefs.GetString ("PLAYER_NAME", "Player");// Its called name.
		Debug.Log (name + " = " + score);
		SaveHighScore (name, score);
	}
	
	public void SaveHighScore(string name, int score) { // This function calculates the new highscores and stores to playerPrefs. 
		List<Scores> list = new List <Scores>();
		// Loads the contiguous saved entries, highest first, up to ten.
		for (int i = 1; i <= LeaderboardLength && PlayerPrefs.HasKey ("HighScore" + i + "score"); i++) {
			Scores _score = new Scores ();
			_score.score = PlayerPrefs.GetInt ("HighScore" + i + "score");
			_score.name = PlayerPrefs.GetString ("HighScore" + i + "name");
			list.Add (_score);
		}
		if (list.Count == 0) {
			Scores _score = new Scores ();
			_score.name = name;
			_score.score = score;
			list.Add (_score);
		} else {
			for (int i = 1; i <= list.Count && i <= LeaderboardLength; i++) {
			  // Inserts before the first strictly lower score, so a tie ranks below the earlier
			  // entry; for example, [50, 30] with 40 becomes [50, 40, 30].
			  if (score > list [i - 1].score) { //index starts at 0 
					Scores _score = new Scores ();
					_score.name = name;
					_score.score = score;
					list.Insert (i - 1, _score);
					break;
			  } else if (i == list.Count && i < LeaderboardLength) {
					Scores _score = new Scores ();
					_score.name = name;
					_score.score = score;
					list.Add (_score);
					break;
			  }
			}
		}
		// An insert into a full list makes eleven entries, and only the first ten are written,
		// which drops the lowest.
		for (int i = 1; i <= LeaderboardLength && i <= list.Count; i++) {
			PlayerPrefs.SetString("HighScore"+i+"name",list[i-1].name);
			PlayerPrefs.SetInt("HighScore"+i+"score", list[i-1].score);
		}
	}

	public List<Scores> GetHighScore() {// Get High score from PLayerPrefs and return to the Gui class for display.
		List<Scores> list = new List<Scores> ();
		for (int i = 1; i <= LeaderboardLength && PlayerPrefs.HasKey ("HighScore" + i + "score"); i++) {
			Scores _score = new Scores ();
			_score.score = PlayerPrefs.GetInt ("HighScore" + i + "score");
			_score.name = PlayerPrefs.GetString ("HighScore" + i + "name");
			list.Add (_score);
		}
		return list;
	}

	public void ClearLeaderBoard() {
		List<Scores> list = GetHighScore ();
		// Deletes only the contiguous entries that GetHighScore found.
		for (int i = 1; i <= list.Count; i++) {
			PlayerPrefs.DeleteKey("HighScore"+i+"name");
			PlayerPrefs.DeleteKey("HighScore"+i+"score");
		}
	}
	
	public void btnExit () {
		Application.LoadLevel("Scene1");
	}
}

/// <summary>
/// Plain holder for one leaderboard row.
/// </summary>
public class Scores {
	public int score;
	public string name;
}
