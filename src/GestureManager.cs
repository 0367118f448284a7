/*
 * Listens to EasyTouch touch down, double tap, long tap and touch up, raycasts each touch into the
 * scene and turns the result into battle events. A tap on an Actor sends a TapTarget order
 * straight to the hero in use. A tap on the Floor tag goes out through notify as FingerDown or
 * DoubleDown. The hit field is shared: each raycast overwrites it, and OnTouchUp reports the point
 * of the most recent one.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.ActorPackage;
using System;

public class GestureManager : Assets.Scripts.Battle.BaseComponet
{

	LayerMask layerMask;
	RaycastHit hit;


	void Start ()
	{
		// These EasyTouch events are static, so OnDestroy removes the handlers again.
		EasyTouch.On_TouchDown += OnTouchDown;
		EasyTouch.On_DoubleTap += OnDoubleTap;
		EasyTouch.On_LongTap += OnLongTap;
		EasyTouch.On_TouchUp += OnTouchUp;

		// A touch held for 0.3 seconds counts as a long tap.
		EasyTouch.SetLongTapTime (0.3f);
		layerMask = 1 << LayerMask.NameToLayer ("Default") |
		1 << LayerMask.NameToLayer ("Floor") |
		1 << LayerMask.NameToLayer ("ActorGroup0") |
		1 << LayerMask.NameToLayer ("ActorGroup1") |
		1 << LayerMask.NameToLayer ("ActorGroup2");
	}

	public void OnDestroy ()
	{
		EasyTouch.On_TouchDown -= OnTouchDown;
		EasyTouch.On_DoubleTap -= OnDoubleTap;
		EasyTouch.On_LongTap -= OnLongTap;
		EasyTouch.On_TouchUp -= OnTouchUp;
	}

	bool IsEnable ()
	{
		// Floor taps produce movement events only when the control type is not joystick.
		return !OutSideData.IsJoystick ();
	}

	void OnLongTap (Gesture gesture)
	{
		if (hit.collider != null) {
			if (hit.collider.gameObject.tag == "Floor") {
			}
		}

	}
	void OnTouchUp (Gesture gesture)
	{
		notify (NormalEventArgs.GetInstance (NormalEventArgs.Action.FingerUp, hit.point));
	}

	void OnTouchDown (Gesture gesture)
	{
		if (UICamera.hoveredObject != null) {
			return ;
		}
		// The raycast runs before the mode check, so tapping an actor selects a target in joystick
		// mode too.
		RayHit (gesture.position);
		if (!IsEnable ()) {
			return ;
		}

		if (hit.collider != null) {
			if (hit.collider.gameObject.tag == "Floor") {
				notify (NormalEventArgs.GetInstance (NormalEventArgs.Action.FingerDown, hit.point));
			}
		}
	}

	void RayHit (Vector3 position)
	{
		Ray ray = CameraManager.instance.mainCamera.ScreenPointToRay (position);

		// Rays reach at most 100 units and hit only Default, Floor and the three ActorGroup
		// layers.
		if (Physics.Raycast (ray, out hit, 100f, layerMask)) {
			if (hit.collider.gameObject.tag == "Actor") {

				Actor _user = hit.collider.transform.GetComponent<Actor> ();
				if (_user != null) {
					TapTargetAttack (_user.model.id);
				}
			}
		}
	}

	void OnDoubleTap (Gesture gesture)
	{
		if (UICamera.hoveredObject != null) {
			return ;
		}
		// Double taps skip the joystick-mode check that OnTouchDown applies.
		RayHit (gesture.position);

		if (hit.collider != null) {
			if (hit.collider.gameObject.tag == "Floor") {
				notify (NormalEventArgs.GetInstance (NormalEventArgs.Action.DoubleDown, hit.point));
			}
		}
	}

	protected virtual void TapTargetAttack (int id)
	{
		Hero hero = ActorManager.instance.GetUseHero ();
		if (hero == null) {
			return ;
		}
		// Goes straight to the hero's OnNotification rather than through notify, carrying the
		// tapped actor's model id.
		hero.OnNotification (this, NormalEventArgs.GetInstance (NormalEventArgs.Action.TapTarget, id));
	}

}
