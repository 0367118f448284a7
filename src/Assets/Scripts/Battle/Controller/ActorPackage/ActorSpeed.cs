/*
 * Scales an actor's Animator speed and holds or releases its Rigidbody motion. Speed 0 saves the
 * linear and angular velocity and makes the body kinematic. Any other value makes it dynamic again
 * and restores the saved velocities, so motion resumes where it stopped.
 */
using UnityEngine;

namespace Assets.Scripts.Battle.Controller.ActorPackage
{
	public class ActorSpeed : BaseComponet
	{
		private Animator animator;
		private Rigidbody rigiBody;
		private Vector3 vecSavedSpeed;
		private Vector3 vecSavedSpin;
		private void Awake()
		{
			this.animator = base.GetComponent<Animator>();
			this.rigiBody = base.GetComponent<Rigidbody>();
		}
		public void SetSpeed(float _fNewSpeed)
		{
			if (this.animator != null)
			{
				this.animator.speed = _fNewSpeed;
			}
			if (this.rigiBody != null)
			{
				if (_fNewSpeed == 0f)
				{
					this.vecSavedSpeed = this.rigiBody.velocity;
					this.vecSavedSpin = this.rigiBody.angularVelocity;
					this.rigiBody.isKinematic = true;
				}
				else if (_fNewSpeed != 1f)
				{
					this.rigiBody.isKinematic = false;
					this.rigiBody.velocity = this.vecSavedSpeed;
					this.rigiBody.angularVelocity = this.vecSavedSpin;
				}
				else
				{
					this.rigiBody.isKinematic = false;
					this.rigiBody.velocity = this.vecSavedSpeed;
					this.rigiBody.angularVelocity = this.vecSavedSpin;
				}
			}
		}
	}
}
