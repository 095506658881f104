/*
 * Keeps a coin's sprite animation running only while its renderer is seen by a camera. Awake turns
 * the animator off, and the visibility callbacks turn it on and off.
 */
using UnityEngine;

public class tk2dTileMapDemoCoin : MonoBehaviour {

	public tk2dSpriteAnimator animator;
	
	void Awake()
	{
		if ( animator == null )
		{
			Debug.LogError("Coin - Assign animator in the inspector before proceeding.");
			enabled = false;
		}
		else 
		{
			// Disable animation before we test on visibility		
			animator.enabled = false;
		}
	}
	
	
	void OnBecameInvisible() 
	{
		if (animator.enabled)
			animator.enabled = false;
	}
	
	
	void OnBecameVisible() 
	{
		if (!animator.enabled)
			animator.enabled = true;
	}
	
}
