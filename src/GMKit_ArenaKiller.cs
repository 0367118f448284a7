/*
 * A debug button that, during an arena battle, sets every living hero on one side to zero HP, with
 * the side chosen per button in the inspector.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using UnityEngine;

public class GMKit_ArenaKiller : MonoBehaviour
{
	public enum KillerTarget
	{
		Self,
		Enemy
	}

	public KillerTarget ButtonTarget;

	public void OnClick()
	{
		if ((ArenaBattleActorManager)ActorManager.instance != null)
		{
			KillTeam(ButtonTarget);
		}
	}

	private void KillTeam(KillerTarget target)
	{
		ArenaBattleActorManager arenaBattleActorManager = (ArenaBattleActorManager)ActorManager.instance;
		// Self kills the Attackers and Enemy kills the Defenders, and null or already dead heroes
		// are skipped.
		switch (target)
		{
		case KillerTarget.Self:
			foreach (Hero attacker in arenaBattleActorManager.Attackers)
			{
				if (attacker != null && !attacker.IsDie())
				{
					attacker.model.SetHp(0f, true);
				}
			}
			break;
		case KillerTarget.Enemy:
			foreach (Hero defender in arenaBattleActorManager.Defenders)
			{
				if (defender != null && !defender.IsDie())
				{
					defender.model.SetHp(0f, true);
				}
			}
			break;
		}
	}
}
