// Stand-in for FingerGestures: ScreenRaycastData, what a touch's raycast hit.
using UnityEngine;

public struct ScreenRaycastData
{
	public RaycastHit Hit3D;
}
