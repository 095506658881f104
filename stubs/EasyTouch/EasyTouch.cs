// A small working replacement of the EasyTouch input asset, written from what GameController calls: placed in the
// scene, it turns the first touch's travel into a swipe, from where the finger went down to where it is.
using System;
using UnityEngine;

public class Gesture {
	public EasyTouch.SwipeType swipe;
}

public class EasyTouch : MonoBehaviour {
	public enum SwipeType { None, Left, Right, Up, Down }

	public static event Action<Gesture> On_SwipeStart, On_Swipe, On_SwipeEnd;

	public float swipeDistance = 20f; // pixels the finger travels before it swipes
	bool down, swiping;
	Vector2 start, last;

	void Update () {
		if (Input.touchCount > 0) {
			last = Input.GetTouch(0).position;
			if (!down) {
				down = true;
				start = last;
			}
			if (!swiping && Math.Abs(last.x - start.x) + Math.Abs(last.y - start.y) >= swipeDistance) {
				swiping = true;
				if (On_SwipeStart != null) On_SwipeStart(Swipe());
			}
			if (swiping && On_Swipe != null) On_Swipe(Swipe());
		} else if (down) {
			down = false;
			if (swiping && On_SwipeEnd != null) On_SwipeEnd(Swipe());
			swiping = false;
		}
	}

	Gesture Swipe () {
		float dx = last.x - start.x, dy = last.y - start.y;
		if (Math.Abs(dx) >= Math.Abs(dy)) return new Gesture { swipe = dx < 0f ? SwipeType.Left : SwipeType.Right };
		return new Gesture { swipe = dy < 0f ? SwipeType.Down : SwipeType.Up };
	}
}
