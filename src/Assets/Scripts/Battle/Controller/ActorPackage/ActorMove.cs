/*
 * Moves an actor's Rigidbody toward a target point on each physics step, either running at a set
 * speed or rolling with a Lerp. SetMoveTarget or RollMove store the target, the direction and an
 * optional stop predicate. FixedUpdate then calls RunToTarget and calls StopMove once the
 * predicate returns true or, if there is none, once within 0.5 units horizontally. StopMove clears
 * the move and notifies subscribers with SetMoveTarget and this transform. Knockbacks use physics
 * impulses (DoRepelFly, DoRepelMove) or an iTween path (DoFlyPath), and the frozen-rotation
 * constraint they set is what IsRepelFly reports.
 */
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using System;
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.ActorPackage
{
	public class ActorMove : BaseComponet
	{
		public enum MoveType
		{
			Run,
			Roll
		}
		public float rotateSpeed = 10f;
		/// <summary>
		/// rollSpeed sets both the roll distance in RollMove and the Lerp factor in RunToTarget.
		/// </summary>
		public float rollSpeed = 14f;
		public float runSpeed = 10f;
		public ActorMove.MoveType moveType;
		public NavMeshAgent nav;
		public float speed;
		/// <summary>
		/// Null means stopped. IsStop and IsMoveArriver read it.
		/// </summary>
		private Vector3? moveTarget;
		/// <summary>
		/// Fixed heading passed to SetMoveTarget. While it is set, the straight-line branch of
		/// RunToTarget keeps moveDirection instead of re-aiming at the target each step.
		/// </summary>
		public Vector3? straightDirection;
		public Vector3 moveDirection;
		public Vector3 moveCommandTarget;
		private Rigidbody tempRigibody;
	    private Actor actor;
		/// <summary>
		/// Stop predicate that receives the step distance returned by RunToTarget. Returning true
		/// ends the move.
		/// </summary>
		private Func<float, bool> runFunc;
		private float tempDistance;
		private Vector3 startPos;
		/// <summary>
		/// Three points (start, apex and landing), filled by DoFlyPath.
		/// </summary>
		private Vector3[] flyPath;
		public bool isHitWall;
		private void Start()
		{
			this.actor = base.GetComponent<Actor>();
			this.flyPath = new Vector3[3];
		}
		/// <summary>
		/// The NavMeshAgent is only used in e-coin (currency) battles, or when there is no
		/// BattleModel, and only for heroes.
		/// </summary>
		private NavMeshAgent GetNav()
		{
			if (BattleModel.instance != null && TeldatiaModuleManager.dataModule.missionService.BattleType != BattleType.ECoin)
			{
				return null;
			}
			if (this.nav != null)
			{
				return this.nav;
			}
			if (this.actor is Hero)
			{
				this.nav = base.GetComponent<NavMeshAgent>();
				if (this.nav == null)
				{
					this.nav = base.gameObject.AddComponent<NavMeshAgent>();
					this.nav.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
					// The agent only plans the route. The Rigidbody keeps position and rotation,
					// and RunToTarget writes the result back through nextPosition.
					this.nav.updatePosition = false;
					this.nav.updateRotation = false;
				}
				else if (this.nav != null)
				{
					this.nav.enabled = false;
					this.nav.enabled = true;
				}
				return this.nav;
			}
			return null;
		}
		public void FixedUpdate()
		{
			if (this.moveTarget.HasValue)
			{
				// Mass is 0 for the length of a move and returns to 50 on any step without a
				// target.
				this.GetRigibody().mass = 0f;
				this.tempDistance = this.RunToTarget(this.moveTarget.Value, this.speed, this.moveDirection, this.rotateSpeed);
				if (this.runFunc != null)
				{
					// When a predicate is set, it alone decides when to stop, and the 0.5-unit
					// arrival check is skipped.
					if (this.runFunc(this.tempDistance))
					{
						this.StopMove();
					}
				}
				else if (Vector2.Distance(new Vector2(base.transform.position.x, base.transform.position.z), new Vector2(this.moveTarget.Value.x, this.moveTarget.Value.z)) < 0.5f)
				{
					this.StopMove();
				}
			}
			else
			{
				this.GetRigibody().mass = 50f;
			}
		}
		public bool IsStop()
		{
			return !this.moveTarget.HasValue;
		}
		public void ChangeToRollSpeed()
		{
			this.speed = this.rollSpeed;
		}
		public void ChangeToRunSpeed()
		{
			this.speed = this.runSpeed;
		}
		public void SetRunSpeed(float speed)
		{
			this.speed = speed;
			this.runSpeed = speed;
		}
		public float GetRunDistance(float sec)
		{
			// Example: speed 10 over 0.5 s gives 5 units.
			return this.speed * sec;
		}
		public void StopMove()
		{
			// Sleeps the body, then clears the target, predicate and fixed heading before telling
			// subscribers the move ended.
			this.GetRigibody().Sleep();
			this.moveTarget = default(Vector3?);
			this.runFunc = null;
			this.straightDirection = default(Vector3?);
			this.notify(NormalEventArgs.GetInstance(new object[]
			{
				NormalEventArgs.Action.SetMoveTarget,
				base.transform
			}));
		}
		/// <summary>
		/// The target lies rollSpeed times sec along the flattened direction. Example: rollSpeed 14
		/// and sec 0.5 give a point 7 units away. A null runFunc leaves any earlier predicate in
		/// place, and only StopMove clears it.
		/// </summary>
		public void RollMove(Vector3 target, float sec, Func<float, bool> runFunc = null)
		{
			this.moveDirection = this.GetDirection(base.transform.position, target);
			this.moveTarget = new Vector3?(base.transform.position + this.moveDirection * this.rollSpeed * sec);
			this.moveType = ActorMove.MoveType.Roll;
			if (runFunc != null)
			{
				this.runFunc = runFunc;
			}
		}
		/// <summary>
		/// Without a direction, the heading is aimed at the target. A null runFunc leaves any
		/// earlier predicate in place.
		/// </summary>
		public void SetMoveTarget(Vector3 target, Vector3? direction = null, Func<float, bool> runFunc = null)
		{
			this.GetRigibody().Sleep();
			this.moveType = ActorMove.MoveType.Run;
			this.moveTarget = new Vector3?(target);
			if (direction.HasValue)
			{
				this.straightDirection = direction;
				this.moveDirection = direction.Value;
			}
			else
			{
				this.moveDirection = this.GetDirection(base.transform.position, target);
			}
			if (runFunc != null)
			{
				this.runFunc = runFunc;
			}
		}
		public Vector3? GetMoveTarget()
		{
			return this.moveTarget;
		}
		public Rigidbody GetRigibody()
		{
			if (this.tempRigibody == null)
			{
				this.tempRigibody = base.GetComponent<Rigidbody>();
			}
			return this.tempRigibody;
		}
        public float GetDistance(GameObject target)
		{
            return Vector3.Distance(target.transform.position, base.transform.position);
		}
		/// <summary>
		/// Flattens the direction and turns a fraction Time.deltaTime times rotateSpeed of the way
		/// on each call. Example: rotateSpeed 10 at 0.02 s covers 20% of the remaining angle. A
		/// zero direction does nothing and returns false.
		/// </summary>
		public bool SlerpRotation(Vector3 direction, float rotateSpeed)
		{
			if (direction != Vector3.zero)
			{
				direction = new Vector3(direction.x, 0f, direction.z);
				Quaternion to = Quaternion.LookRotation(direction);
				this.GetRigibody().MoveRotation(Quaternion.Slerp(base.transform.rotation, to, Time.deltaTime * rotateSpeed));
				return true;
			}
			return false;
		}
		/// <summary>
		/// In Run mode it turns toward rotateDirection, then steps toward the NavMesh steering
		/// point if an agent on a mesh is available, or straight along moveDirection otherwise.
		/// Roll mode Lerps toward the stored moveTarget and returns 0, so a roll's predicate always
		/// receives 0.
		/// </summary>
		public float RunToTarget(Vector3 target, float speed, Vector3 rotateDirection, float rotateSpeed)
		{
			float result = 0f;
			if (this.moveType == ActorMove.MoveType.Run)
			{
				this.SlerpRotation(rotateDirection, rotateSpeed);
				NavMeshAgent nav = this.GetNav();
				if (nav != null && nav.isOnNavMesh)
				{
					nav.destination = target;
					result = this.MovePosition(nav.steeringTarget, speed);
					// Feeds the Rigidbody's position back into the agent, because updatePosition
					// is off and the agent does not move the transform itself.
					nav.nextPosition = base.transform.position;
					this.moveDirection = this.GetDirection(this.actor.transform.position, nav.steeringTarget);
				}
				else
				{
					if (!this.straightDirection.HasValue)
					{
						this.moveDirection = this.GetDirection(base.transform.position, target);
					}
					result = this.MovePosition(target, speed);
				}
			}
			else if (this.moveType == ActorMove.MoveType.Roll)
			{
				Rigidbody rigibody = this.GetRigibody();
                rigibody.MovePosition(Vector3.Lerp(rigibody.position, moveTarget.Value, Time.deltaTime * rollSpeed));
			}
			return result;
		}
		/// <summary>
		/// Steps along the stored moveDirection by speed times deltaTime and returns that length.
		/// Callers set moveDirection first. Example: speed 10 at 0.02 s steps 0.2 units.
		/// </summary>
		public float MovePosition(Vector3 targetPos, float speed)
		{
			float stepDistance = speed * Time.deltaTime;
			Rigidbody rigibody = this.GetRigibody();
			rigibody.MovePosition(rigibody.position + stepDistance * this.moveDirection);
			return stepDistance;
		}
		public Vector3 GetDirection(Vector3 current, Vector3 target)
		{
			// Normalizes before zeroing y, so a target above or below yields a horizontal vector
			// shorter than 1. Example: (1,1,0) becomes about (0.707,0,0).
			Vector3 result = (target - current).normalized;
			result.y = 0f;
			return result;
		}
		public bool IsMoveArriver()
		{
			// Counts as arrived when there is no target, or when within 0.5 units on the x-z
			// plane.
			Vector3? moveTarget = this.GetMoveTarget();
			if (moveTarget.HasValue)
			{
                Vector3 target = moveTarget.Value;
				Vector3 position = base.transform.position;
                target.y = 0f;
				position.y = 0f;
				return Vector3.Distance(target, position) <= 0.5f;
			}
			return true;
		}
		public void FaceToTarget(Actor actor)
		{
			if (actor == null)
			{
				return;
			}
			this.FaceToTarget(actor.transform.position);
		}
		public void FaceToTarget(Vector3 target)
		{
			// Matches the target's height to this actor's, so the actor turns only about the
			// vertical axis.
			target.y = base.transform.position.y;
			this.GetRigibody().transform.LookAt(target);
		}
		public bool IsRepelFly()
		{
			// In this component, only DoFlyPath and DoRepelFly set frozen rotation, so the
			// constraint serves as the airborne flag until something resets it.
			return this.GetRigibody().constraints == RigidbodyConstraints.FreezeRotation;
		}
		/// <summary>
		/// The path runs from the start, to a point repelFly.x out along direction and repelFly.y
		/// up, to a landing 1.5 times as far out at the start height. Example: direction (1,0,0)
		/// and repelFly (2,3) from the origin give (2,3,0), then (3,0,0).
		/// </summary>
		public void DoFlyPath(Vector3 direction, Vector2 repelFly, float time)
		{
			this.flyPath[0] = this.actor.transform.position;
			this.flyPath[1].x = this.flyPath[0].x + direction.x * repelFly.x;
			this.flyPath[1].z = this.flyPath[0].z + direction.z * repelFly.x;
			this.flyPath[1].y = this.flyPath[0].y + repelFly.y;
			this.flyPath[2].x = this.flyPath[0].x + direction.x * repelFly.x * 1.5f;
			this.flyPath[2].z = this.flyPath[0].z + direction.z * repelFly.x * 1.5f;
			this.flyPath[2].y = this.flyPath[0].y;
			iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
			{
				"path",
				this.flyPath,
				"time",
				time,
				"easetype",
				iTween.EaseType.easeOutBack,
				"onupdate",
				"FlyUpdate"
			}));
			Rigidbody rigibody = this.GetRigibody();
			rigibody.constraints = RigidbodyConstraints.FreezeRotation;
		}
		public void OnCollisionEnter(Collision collision)
		{
		}
		private void FlyUpdate()
		{
			Rigidbody rigibody = this.GetRigibody();
		}
		/// <summary>
		/// Skipped when already airborne. A flat direction gets y = 1 so the hit always lifts. x
		/// and z scale by repelFly.x and y by repelFly.y, applied as an instant velocity change.
		/// Example: direction (1,0,0) with repelFly (4,6) gives (4,6,0).
		/// </summary>
		public void DoRepelFly(Vector3 direction, Vector2 repelFly, float repelDrag)
		{
			Rigidbody rigibody = this.GetRigibody();
			if (this.IsRepelFly())
			{
				return;
			}
			rigibody.drag = repelDrag;
			rigibody.useGravity = true;
			rigibody.constraints = RigidbodyConstraints.FreezeRotation;
			if (direction.y == 0f)
			{
				direction.y = 1f;
			}
			direction.x *= repelFly.x;
			direction.z *= repelFly.x;
			direction.y *= repelFly.y;
			rigibody.Sleep();
			rigibody.AddForce(direction, ForceMode.VelocityChange);
		}
		/// <summary>
		/// Same scaling as DoRepelFly but with no airborne guard, gravity change or rotation
		/// freeze, and a zero y stays zero, so a flat direction pushes only along the ground.
		/// </summary>
		public void DoRepelMove(Vector3 direction, Vector2 repelMove, float repelDrag)
		{
			Rigidbody rigibody = this.GetRigibody();
			rigibody.drag = repelDrag;
			direction.x *= repelMove.x;
			direction.z *= repelMove.x;
			direction.y *= repelMove.y;
			rigibody.Sleep();
			rigibody.AddForce(direction, ForceMode.VelocityChange);
		}
	}
}
