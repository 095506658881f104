/*
 * Spins the four wheels by wheelSpeed degrees around x every frame while state is 1, which
 * GameController sets during play. Any trigger contact is reported to GameController.PlayerHit as
 * a crash.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {

	public GameObject wheelFrontLeft;
	public GameObject wheelFrontRight;
	public GameObject wheelBackLeft;
	public GameObject wheelBackRight;
	public float wheelSpeed = 10f;
	public float carSpeed = 10f;
	public GameController gameController;
	public int state = 1; // 1 - run, 0- stop
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(state == 1) {
			wheelFrontLeft.transform.Rotate(wheelSpeed, 0f, 0f);
			wheelFrontRight.transform.Rotate(wheelSpeed, 0f, 0f);
			wheelBackLeft.transform.Rotate(wheelSpeed, 0f, 0f);
			wheelBackRight.transform.Rotate(wheelSpeed, 0f, 0f);
		}
	}
	
	/// <summary>
	/// Any collider entering the trigger counts as a hit.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		gameController.PlayerHit();
		Debug.Log("Player colide!!!");
	}
}
