using System;
using UnityEngine;

/*
 * Reads the first touch each frame and raises the pan events that
 * GameManager subscribes to: OnPanBegan when the touch begins, OnPanHeld
 * while it moves or rests, OnPanEnded when it is lifted or canceled.
 */
public class UserInputHandler : MonoBehaviour {

	public static event Action<Touch, Vector2> OnPanBegan;
	public static event Action<Touch> OnPanHeld;
	public static event Action<Touch> OnPanEnded;

	void Update() {
		// Only touch 0 is read, and a frame without a touch raises nothing, not even OnPanHeld.
		if (Input.touchCount == 0) {
			return;
		}
		Touch t = Input.GetTouch(0);
		switch (t.phase) {
		case TouchPhase.Began:
			OnPanBegan?.Invoke(t, t.deltaPosition);
			break;
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			OnPanHeld?.Invoke(t);
			break;
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			OnPanEnded?.Invoke(t);
			break;
		}
	}
}
