// Stand-in for FingerGestures: the base of the recognized gestures (where, what it is over). Named apart from
// EasyTouch's Gesture, which src uses unqualified.
using UnityEngine;

public abstract class GestureEvent
{
	public Vector2 Position;
	public GameObject Selection;
	public ScreenRaycastData Raycast;
}
