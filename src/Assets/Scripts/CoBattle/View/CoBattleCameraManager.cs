/*
 * Positions and turns the co-op battle camera every frame, in one of two modes chosen by `look`.
 * With `look` off, OldPos eases this object's transform toward a fixed world offset from the actor
 * and points it at the actor. With `look` on, Update first caches the actor's attack target in
 * lookTarget, then LookTarget eases the main camera toward the point from GetDefaultCameraPos and
 * rotates it toward lookTarget (when lookAttTarget is set) or toward the actor.
 * GetDefaultCameraPos and LookTarget choose between target and actor with the same conditions, so
 * position and rotation follow the same subject.
 */
using System.Collections;
using Assets.Scripts.CoBattle.Model;
using UnityEngine;

namespace Assets.Scripts.CoBattle.View
{
	public class CoBattleCameraManager : CameraManager
	{
		public float cameraDistance = 20.0f;
		public float height = 3.0f;
		public float rotationSpeed = 5.0f;
		public float posSpeed = 3.0f;
		public Vector3 cameraRotation;

		/// <summary>
		/// Filled in Update only while it is null; nothing in this class clears it, so it keeps the
		/// first attack target found.
		/// </summary>
		Transform lookTarget;

		public bool look = false;
		public bool lookAttTarget = false;
		
		/// <summary>
		/// -1 marks "not yet resolved"; LookTarget looks the layer up by name on its first call.
		/// </summary>
		int walllayer = -1;
		
		public override IEnumerator MoveTargetToCenter(Transform target)
		{
			yield break;
		}

		void LookTarget()
		{
			if(walllayer == -1)
				walllayer = LayerMask.NameToLayer("MapWall"); 
			
			
			Vector3 defaultCameraPos = GetDefaultCameraPos();

			// t is deltaTime * posSpeed, so at 60 fps with posSpeed 3 each frame covers about 5%
			// of the remaining distance.
			mainCamera.transform.position = Vector3.Slerp(mainCamera.transform.position, defaultCameraPos, Time.deltaTime * posSpeed);
			
			if(actor != null && lookTarget != null && lookAttTarget)
			{	
				Vector3 forward = actor.transform.position - lookTarget.transform.position ;
				Quaternion lookRotation = Quaternion.LookRotation(lookTarget.transform.position - mainCamera.transform.position);
				// The rate is divided by the actor-to-target distance, so the turn slows as they
				// move apart: rotationSpeed 5, distance 10 and 60 fps give t of about 0.0083.
				mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, lookRotation, rotationSpeed / forward.magnitude * Time.deltaTime);
			}else if(actor != null)
			{	
				Vector3 forward = -actor.transform.forward ;
				Quaternion lookRotation = Quaternion.LookRotation(actor.transform.position - mainCamera.transform.position);
				// forward is the negated unit forward vector, so its magnitude is 1 and t is
				// simply rotationSpeed * deltaTime.
				mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, lookRotation, rotationSpeed / forward.magnitude * Time.deltaTime);
			}
		}

		Vector3 GetDefaultCameraPos()
		{
			var cameraPos = transform.position;	
			
			Vector3 forward = Vector3.one;
			
			if(actor != null && lookTarget != null && lookAttTarget)
			{
				// Points from the target to the actor, which puts the camera on the far side of
				// the actor and looking past it toward the target.
				forward = actor.transform.position - lookTarget.transform.position ;
			}else if(actor != null)
			{
				forward = -actor.transform.forward;
			}
			
			if(actor != null)
			{
				// Example: actor at (0,0,0), target at (0,0,10), cameraDistance 20 gives
				// (0,0,-20), and height 3 then makes it (0,3,-20). height is an absolute world y,
				// not an offset from the actor.
				cameraPos = actor.transform.position + forward.normalized * cameraDistance;
				cameraPos.y = height;
			}
			
			// A position returned here replaces the computed one; null keeps it.
			var v = CheckColider(cameraPos);
			if(v.HasValue)
			{
				return v.Value;
			} 
			
			return cameraPos;
		}
		
		Vector3 ? CheckColider(Vector3 pos)
		{
			if(actor == null) return null;
			Transform actorT = actor.transform;
			
			Vector3 cPos = actorT.position;
			Vector3 camDirection = (actorT.position - pos).normalized;
			float yRot = transform.eulerAngles.y;
			cPos -= yRot * camDirection;
			
			Debug.DrawLine(actorT.position, pos, Color.red);
			RaycastHit hitInfo;
			
			if(Physics.Linecast(actorT.position, pos, out hitInfo))
			{
				var hitTag = hitInfo.collider.gameObject.tag;
				
				if(hitInfo.collider.gameObject.layer == walllayer)
				{
					return null;
				}
			}
				
			return null;
		}

		void OldPos()
		{
			// if not look, use the default pos.
			if (actor == null) {
				return;
			}

			// The offset is in world axes, so it ignores which way the actor faces; the easing
			// rate reuses rotationSpeed rather than posSpeed.
			var defaultPos = actor.transform.position + new Vector3(35, 30, -45);

			transform.position = Vector3.Slerp(transform.position, defaultPos,
			Time.deltaTime * rotationSpeed);
			transform.LookAt(actor.transform);
		}
		
		public override void Update()
		{
			if(look)
			{
				// The attack target is queried only while nothing is cached.
				if(lookTarget == null)
				{
					if(actor != null && actor.GetAttackTarget() != null)
					lookTarget = actor.GetAttackTarget().transform;	
				}
				
				LookTarget();
			}else
			{
				OldPos();	
			}
		}
	}
}
