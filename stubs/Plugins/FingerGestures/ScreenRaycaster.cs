// Stand-in for FingerGestures: ScreenRaycaster, the cameras through which touches are raycast into the scene.
using UnityEngine;

public class ScreenRaycaster : MonoBehaviour
{
	public Camera[] Cameras = new Camera[1];
}
