/*
 * Lets the player drag and pinch-zoom the camera that views the talent tree. SetGesture points the
 * FingerGestures module's 3D camera and the motion and pinch message targets at this object and
 * sets canMove. ReleaseGesture points them back at the module and clears canMove, and OnDestroy
 * calls it if gestures are still held. OnFingerMove and OnPinch receive messages only while
 * targeted, and also return early while canMove is false.
 */
using UnityEngine;

public class TalentTreeCamera : MonoBehaviour {
	private bool canMove = false;

	/// <summary>
	/// 初始化
	/// </summary>
	public void ResetPosition() {
		// The reset point lies inside the drag clamp ranges (x 9800–10200, y 9600–10400) and the
		// zoom range (z -200 to 450).
		transform.localPosition = new Vector3(10000f, 9720f, 300f);
	}

	/// <summary>
	/// 設置手勢
	/// </summary>
	public void SetGesture() {
		TeldatiaModuleManager.fingerGesturesModule.Set3DCamera(gameObject.GetComponent<Camera>());
		TeldatiaModuleManager.fingerGesturesModule.fingerMotionDetector.MessageTarget = gameObject;
		TeldatiaModuleManager.fingerGesturesModule.pinchRecognizer.EventMessageTarget = gameObject;
		canMove = true;
	}

	public void ReleaseGesture() {
		TeldatiaModuleManager.fingerGesturesModule.Set3DCamera(null);
		TeldatiaModuleManager.fingerGesturesModule.fingerMotionDetector.MessageTarget = TeldatiaModuleManager.fingerGesturesModule.gameObject;
		TeldatiaModuleManager.fingerGesturesModule.pinchRecognizer.EventMessageTarget = TeldatiaModuleManager.fingerGesturesModule.gameObject;
		canMove = false;
	}

	public void OnDestroy() {
		// Releases only while held, so destroying a camera that never called SetGesture leaves the
		// module's targets untouched.
		if (canMove) {
			ReleaseGesture();
		}
	}

	/// <summary>
	/// 監聽手指移動
	/// </summary>
	/// <param name="move"></param>
	private void OnFingerMove(FingerMotionEvent move) {
		// Only the Updated phase moves the camera; begin and end events are ignored.
		if (move.Phase == FingerMotionPhase.Updated) {
			if (!canMove) {
				return;
			}

			Vector3 delta = Vector3.zero;
			delta.x += move.Finger.DeltaPosition.x;
			delta.y += move.Finger.DeltaPosition.y;

			// The delta is subtracted so the view follows the finger. Example: x 10000 with a
			// finger delta of +10 gives 9990. The result is then clamped per axis.
			Vector3 dest = transform.localPosition - delta;
			dest.x = Mathf.Clamp(dest.x, 9800f, 10200f);
			dest.y = Mathf.Clamp(dest.y, 9600f, 10400f);

			transform.localPosition = dest;
		}
	}

	/// <summary>
	/// 監聽2指捏合(只經過測試沒有改變UI大小過的狀況)
	/// </summary>
	/// <param name="gesture"></param>
	private void OnPinch(PinchGesture gesture) {
		if (gesture.Phase == ContinuousGesturePhase.Updated) {
			if (!canMove) {
				return;
			}

			// Without a Camera component the pinch is ignored.
			Camera camera = gameObject.GetComponent<Camera>();
			if (camera == null) {
				return;
			}

			Ray ray2 = camera.ViewportPointToRay(new Vector3(500, 100, 0));
			Ray ray3 = camera.ViewportPointToRay(new Vector3(500, 0, 0));
			Ray ray4 = camera.ViewportPointToRay(new Vector3(0, 500, 0));
			Ray ray5 = camera.ViewportPointToRay(new Vector3(100, 500, 0));

			// set zoom amount
			Vector3 cameraPosition = transform.localPosition;

			// Each unit of pinch delta moves z by 6. Example: delta 5 moves z from 300 to 330,
			// clamped to -200 through 450.
			cameraPosition.z += gesture.Delta * 6f;

			cameraPosition.z = Mathf.Clamp(cameraPosition.z, -200f, 450f);

			transform.localPosition = cameraPosition;
		}
	}
}
