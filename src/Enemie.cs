/*
 * An enemy car that keeps to one of four fixed lanes, easing its forward speed toward a target and
 * now and then sliding sideways into a neighbouring lane. Start measures the car's front from its
 * box collider, then schedules UpdateDrivingState every 0.1 s and a single StartChangeLane after 5
 * to 10 s. UpdateDrivingState lowers the target speed when another car is ahead, and
 * StartChangeLane sets a target x. Update moves speed and x toward those targets each frame while
 * the game is in PLAY, switching brake and turn lights on and off.
 */
using UnityEngine;

public class Enemie : MonoBehaviour {

	public float speedForward;
	public float speedForwardNew;
	public float accelerationSpeed = 5f;
	public float breakSpeed = 15f;
	public float speedChangeLane;
	private float changeLaneSpeed = 2f;
	private float newLaneXPos;
	private int currLane;
	/// <summary>
	/// Lane centres in world x. A car not within 0.1 of one of these gets lane -1 and never changes
	/// lane.
	/// </summary>
	private float[] lanesXPos = { -13.07f, -9.7f, -6.13f, -2.64f };
	private BoxCollider boxCollider;
	public Vector3 frontOfCar; 
	public GameObject stopLightLeft;
	public GameObject stopLightRight;
	public GameObject turnLightLeft;
	public GameObject turnLightRight;

	// Use this for initialization
	void Start () {
		boxCollider = transform.GetComponent<BoxCollider>();
		// Ray origin sits half a unit up and 0.3 beyond the collider's front face, so the forward
		// ray starts outside this car's own collider.
		frontOfCar = new Vector3(0, 0.5f, boxCollider.center.z + boxCollider.size.z * 0.5f + 0.3f);
		newLaneXPos = transform.position.x;
		currLane = GetCurrLane();

		InvokeRepeating("UpdateDrivingState", 0.1f, 0.1f);
		Invoke("StartChangeLane", Random.RandomRange(5f, 10f));
	}
	
	// Update is called once per frame
	void Update () {
		if (GameController.gameState != GameController.PLAY)
			return;

		// 0.1 dead band: once the gap closes, speed snaps to the target and the brake lights go
		// off.
		if (Mathf.Abs(speedForwardNew - speedForward) > 0.1f)
		{
			if (speedForwardNew - speedForward > 0)
				speedForward += accelerationSpeed * Time.deltaTime;
			else
			{
				speedForward -= breakSpeed * Time.deltaTime;
				if (!stopLightLeft.activeInHierarchy)
				{
					stopLightLeft.SetActive(true);
					stopLightRight.SetActive(true);
				}

			}
				
			if (Mathf.Abs(speedForwardNew - speedForward) <= 0.1f)
			{
				speedForward = speedForwardNew;
				stopLightLeft.SetActive(false);
				stopLightRight.SetActive(false);
			}

		}

		if (Mathf.Abs(newLaneXPos - transform.position.x) > 0.1f)
		{
			if (newLaneXPos - transform.position.x > 0)
			{
				transform.position = new Vector3(transform.position.x + changeLaneSpeed * Time.deltaTime, transform.position.y, transform.position.z);
				// Blinks the indicator: sin(time*10) repeats about every 0.63 s and is positive
				// for half of it.
				turnLightRight.SetActive(Mathf.Sin(Time.time * 10) > 0);
			}
			else
			{
				transform.position = new Vector3(transform.position.x - changeLaneSpeed * Time.deltaTime, transform.position.y, transform.position.z);
				turnLightLeft.SetActive(Mathf.Sin(Time.time * 10) > 0);
			}
			if (Mathf.Abs(newLaneXPos - transform.position.x) <= 0.1f)
			{
				// Snap to the exact lane centre so GetCurrLane matches it on the next change.
				transform.position = new Vector3(newLaneXPos, transform.position.y, transform.position.z);
				turnLightLeft.SetActive(false);
				turnLightRight.SetActive(false);
			}
				
		}
	}

	void StartChangeLane()
	{
		int newLane = -1;

		currLane = GetCurrLane();

		// Edge lanes 0 and 3 have one neighbour each, and lane -1 leaves newLane at -1, so the
		// method returns.
		if (currLane == 0)
			newLane = 1;

		if (currLane == 3)
			newLane = 2;

		if ( currLane == 1 || currLane == 2 )
		{
			if (Random.RandomRange(0f, 1f) > 0.5)
				newLane = currLane + 1;
			else
				newLane = currLane - 1;
			
		}

		if (newLane == -1)
			return;

		Vector3 fwd = transform.TransformDirection(Vector3.forward);
		// Probe starts in the target lane 10 units behind this car's rear and runs size.z+15
		// forward, ending 5 past its front; any Enemie hit cancels the change.
		Vector3 fwdPos = new Vector3(lanesXPos[newLane], transform.position.y + 0.5f, transform.position.z + boxCollider.center.z - boxCollider.size.z * 0.5f - 10f);
		Debug.DrawRay(fwdPos, fwd * (boxCollider.size.z + 15), Color.blue, 3);
		RaycastHit hit;
		if (Physics.Raycast(fwdPos, fwd, out hit, boxCollider.size.z + 15))
		{
			if ( hit.transform.GetComponent<Enemie>() )
			{
				Debug.Log("************************************************* HIT SOMEONE");
				return;
			}

		}

		newLaneXPos = lanesXPos[newLane];

	}

	int GetCurrLane()
	{
		int ret = -1;
		if (Mathf.Abs(transform.position.x - lanesXPos[0]) < 0.1f)
			ret = 0;
		// Later checks would overwrite earlier ones, but lanes are over 3 apart, so at most one
		// matches.
		if (Mathf.Abs(transform.position.x - lanesXPos[1]) < 0.1f)
			ret = 1;
		if (Mathf.Abs(transform.position.x - lanesXPos[2]) < 0.1f)
			ret = 2;
		if (Mathf.Abs(transform.position.x - lanesXPos[3]) < 0.1f)
			ret = 3;
		return ret;
		
	}

	void UpdateDrivingState()
	{
		// Debug driving cast ray	
		Vector3 fwd = transform.TransformDirection(Vector3.forward);
		Debug.DrawRay(transform.position + frontOfCar, fwd * 10, Color.red, 0.1f);
		RaycastHit hit;
		if (Physics.Raycast(transform.position + frontOfCar, fwd, out hit, 10))
		{
			Enemie tmpEnemie = hit.transform.GetComponent<Enemie>();
			// Only lowers the target when not already braking; e.g. a car ahead at 20 sets the
			// target to 18.
			if ( tmpEnemie && speedForwardNew >= speedForward)
			{
				speedForwardNew = tmpEnemie.speedForward * 0.9f;

			}

		}

	}

}
