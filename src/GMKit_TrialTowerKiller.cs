/*
 * A debug button for trial tower battles that sets either the hero in use or the current defender
 * AI to zero HP, chosen by its inspector setting.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using UnityEngine;

public class GMKit_TrialTowerKiller : MonoBehaviour
{
	public enum KillerTarget
	{
		Self,
		Enemy
	}

	public KillerTarget ButtonTarget;

	public void OnClick()
	{
		if ((TrialTowerActorManager)ActorManager.instance != null)
		{
			KillHero(ButtonTarget);
		}
	}

	private void KillHero(KillerTarget target)
	{
		TrialTowerActorManager trialTowerActorManager = (TrialTowerActorManager)ActorManager.instance;
		TrialTowerStageManager trialTowerStageManager = (TrialTowerStageManager)StageManager.instance;
		switch (target)
		{
		case KillerTarget.Self:
		{
			// Self kills only the single hero from GetUseHero, not a whole team as the arena
			// button does.
			Hero useHero = trialTowerActorManager.GetUseHero();
			if (useHero != null && !useHero.IsDie())
			{
				useHero.model.SetHp(0f, true);
			}
			break;
		}
		case KillerTarget.Enemy:
		{
			// Enemy takes its target from the stage manager, not the actor manager, and a null or
			// dead defender is left alone.
			Hero thisDefendersAI = trialTowerStageManager.thisDefendersAI;
			if (thisDefendersAI != null && !thisDefendersAI.IsDie())
			{
				thisDefendersAI.model.SetHp(0f, true);
			}
			break;
		}
		}
	}
}
