/*
 * Turns left-mouse input into finger down, move and up events by raycasting from the battle camera
 * into the scene. Each down and each accepted move stores its hit. A move is reported only once
 * the hit point has drifted more than 0.5 units from the stored one.
 */
using UnityEngine;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller;
namespace Assets.Scripts.Battle.View.Gesture
{
	public class TouchView : BaseComponet
	{
		public static TouchView instance;
		private LayerMask ignoreLayerMask;
		private Camera gameCamera;
		private RaycastHit oldHit;

		public GameObject test1;
		// Use this for initialization
		void Awake ()
		{
			instance = this;

			// Despite its name, this is the mask the raycasts use: every layer except MapWall,
			// TransparentFX, Ignore Raycast and Default.
			ignoreLayerMask =  
				~(
				1 << LayerMask.NameToLayer ("MapWall") |
				1 << LayerMask.NameToLayer ("TransparentFX") |
				1 << LayerMask.NameToLayer ("Ignore Raycast") |
				1 << LayerMask.NameToLayer ("Default"));
			
			
			// Needs a CameraManager on the same object; without one, cm is null and reading
			// mainCamera throws.
			CameraManager cm = GetComponent<CameraManager> ();
			gameCamera = cm.mainCamera;

		}
		public void OnDestroy ()
		{
			instance = null;
		}
		// Update is called once per frame
		void Update ()
		{
			if (Input.GetMouseButtonDown (0)) {
				Ray ray = gameCamera.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, float.PositiveInfinity , ignoreLayerMask)) {
					notify (NormalEventArgs.GetInstance (NormalEventArgs.Action.OnFingerDown, hit));
					oldHit = hit;
				}
				
			} else if (Input.GetMouseButtonUp (0)) {
				// Up reports the stored hit from the last successful down or move raycast, which
				// can come from an earlier press.
				notify (NormalEventArgs.GetInstance (NormalEventArgs.Action.OnFingerUp, oldHit));
			} else if (Input.GetMouseButton (0)) {
				Ray ray = gameCamera.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, float.PositiveInfinity, ignoreLayerMask)) {
					// Example: with a stored point of (0,0,0), a new point at (0.3,0,0.3) is about
					// 0.42 away and is dropped, while (0.4,0,0.4) is about 0.57 away, so it is
					// sent and becomes the new stored hit.
					if (Vector3.Distance (oldHit.point, hit.point) > 0.5f) {
						notify (NormalEventArgs.GetInstance (NormalEventArgs.Action.OnFingerMove, hit));
						oldHit = hit;
					}
				}
				

			}



		}
	}
}
