/*
 * Throttles HP reporting. Update returns true at most about once per second, and only when the
 * actor's HP differs from the last reported value, which it then records. SetActor has to come
 * first, and the first true needs more than a second of accumulated frame time.
 */
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;

namespace Assets.Scripts.CoBattle.Controller.Net
{
	public class HpSync
	{
		Actor actor;
		float sendhp;
		float tempTime=0;
		float SendWaitTime=1;
		public HpSync ()
		{
		}
		public void SetActor(Actor actor)
		{
			this.actor=actor;
		}

		public bool Update()
		{
			if(actor.GetHP()!=sendhp&&tempTime>SendWaitTime)
			{
				tempTime=0;
				sendhp=actor.GetHP();
				return true;
			}
			else
			{
				tempTime+=Time.deltaTime;
				return false;
			}
		}
	}
}
