// Stand-in for FingerGestures: the base of the finger events (where, which finger, what it is over).
using UnityEngine;

public class FingerEvent
{
	public FingerGestures.Finger Finger;
	public Vector2 Position;
	public GameObject Selection;
	public ScreenRaycastData Raycast;
}
