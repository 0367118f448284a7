// Stand-in for FingerGestures: the manager component, its global touch filter and the Finger a finger event carries.
// There is no touch screen here: nothing is recognized unless code raises it on a recognizer or detector.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

	/// <summary>Asked before a touch is processed; a touch it refuses raises no gesture or finger event.</summary>
	public static GlobalTouchFilterDelegate GlobalTouchFilter;

	internal static bool Accepts(int fingerIndex, Vector2 position)
	{
		return GlobalTouchFilter == null || GlobalTouchFilter(fingerIndex, position);
	}

	public class Finger
	{
		public int Index;
		public Vector2 DeltaPosition;
	}
}
