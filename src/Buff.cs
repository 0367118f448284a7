/*
 * Runtime state of one buff on one actor. BuffManager.CreateBuff fills buffData, actor,
 * activeActor and duration; OnStart then shows the HUD text and requests the visual effect.
 * OnUpdate advances it by a time step and returns true once the buff should end, and OnDestroy
 * plays the end animation and recycles the effect. Behaviour branches on buffData.continuity.
 * Effects arrive through callbacks, so those callbacks check tempTime and isDestory in case the
 * buff ended before its effect arrived.
 */
using System.Collections;
using UnityEngine;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.View.ActorPackage;
public class Buff
{
	/// <summary>
	/// Localized resist suffix, looked up once per instance on first need.
	/// </summary>
	private string buff_resist;

	public BuffData buffData;
	public GameObject effect;

	//持續時間
	public float duration;
	
	public Actor actor;
	public Actor activeActor;

	//暫存
	private float tempTime;
	/// <summary>
	/// Time accumulated by OnUpdate since OnStart; only the Timeliness branch advances it.
	/// </summary>
	public float lastTime { get { return tempTime; } }

	/// <summary>
	/// Set in OnDestroy so a late effect callback recycles the object instead of attaching it.
	/// </summary>
	private bool isDestory;
	
	public virtual void OnStart(bool buffText = true)
	{
		tempTime = 0;

		//顯示BuffHUD
		if (buffText && actor.gameObject.activeSelf)
		{
			string bufftext = buffData.battleUI;
			// Lasting buff whose resisted duration came out zero or negative gets the resist
			// suffix. A debuff reaches this when the source's resistance trails the target's by at
			// least RESISTANT_MAX / BUFF_TIME_ADJUST.
			if (buffData.continuity != BuffContinuity.OnceTime && duration <= 0)
			{
				if (buff_resist == null)
				{
					buff_resist = TeldatiaModuleManager.dataModule.GetGameText("BUFF_RESIST");
				}
				
				bufftext = bufftext + buff_resist;
			}
			HurtTextManager.Instance.PlayBuffText(actor.GetActorView().GetBuffRootHead(), bufftext);
		}

		CreateEffect();
	}

	/// <summary>
	/// true means end now. OnceTime and TeanTimeliness end on the first update, and SingleBattle
	/// never ends here. Timeliness ends once tempTime strictly exceeds duration, so duration 5
	/// needs more than 5 seconds.
	/// </summary>
	public virtual bool OnUpdate(float time)
	{
		if (buffData.continuity == BuffContinuity.OnceTime)
		{
			return true;
		}
		else if (buffData.continuity == BuffContinuity.SingleBattle)
		{
			//不能用tempTime,一定要在此Buff消除時才能清除
			return false;
		}
		else if (buffData.continuity == BuffContinuity.Timeliness)
		{
			tempTime += time;
			if (tempTime > duration)
			{
				return true;
			}
		}
		else if (buffData.continuity == BuffContinuity.TeanTimeliness)
		{
			//與技能時效同步
			return true;
		}

		return false;
	}

	public virtual void OnDestroy()
	{
		isDestory = true;
		// Only Timeliness and SingleBattle keep an effect reference, and only one that has already
		// loaded gets the end sequence.
		if ((buffData.continuity == BuffContinuity.Timeliness || buffData.continuity == BuffContinuity.SingleBattle) && effect != null)
		{
			BuffManager.instance.StartCoroutine(ShowBuffEnd());
		}
	}

	/// <summary>
	/// Without a BuffEffectStartEnd component the effect is recycled at once; otherwise its end
	/// sequence runs to completion first.
	/// </summary>
	protected IEnumerator ShowBuffEnd()
	{
		if (effect == null)
		{
			yield break;
		}

		BuffEffectStartEnd effectStartEnd = effect.GetComponent<BuffEffectStartEnd>();
		if (effectStartEnd == null)
		{
			BuffManager.instance.Recycle(effect);
			yield break;
		}

		yield return BuffManager.instance.StartCoroutine(effectStartEnd.ShowBuffEnd());
		BuffManager.instance.Recycle(effect);
	}




	//取得Buff該綁定Root
	public Transform GetBuffRoot(ActorView target = null)
	{
		if (target == null)
		{
			target = actor.GetActorView();
		}
		if (target == null)
		{
			return null;
		}

		Transform root = null;	
		// buffRoot 1 is foot, 2 center, 3 head, 4 the view's own transform; any other value
		// returns null.
		switch (buffData.buffRoot)
		{
		case 1:
			root = target.GetBuffRottFoot();
			break;
		
		case 2:
			root = target.GetBuffRootCenter();
			break;
		
		case 3:
			root = target.GetBuffRootHead();
			break;
		
		case 4:
			root = target.transform;
			break;
		}

		return root;
	}

	//建立Buff特效
	void CreateEffect()
	{
		string fileId = GetAssetId();
		if (fileId == null)
		{
			return;
		}

		Transform root = GetBuffRoot(actor.GetActorView());
		if (buffData.continuity == BuffContinuity.OnceTime)
		{
			// One-shot effects go through PlayEffectWithRecycle and keep no reference, so
			// OnDestroy has nothing to end.
			BuffManager.instance.PlayEffectWithRecycle(fileId, null, root, null, (GameObject gb) =>
			{
				gb.transform.localPosition = Vector3.zero;
			});
		}
		else if (buffData.continuity == BuffContinuity.SingleBattle)
		{
			BuffManager.instance.PlayEffect(fileId, null, root, null, (GameObject gb) =>
			{
				effect = gb;
				gb.transform.localPosition = Vector3.zero;
				// Ends at once if the buff expired while loading; tempTime never advances for
				// SingleBattle, so this fires only on a negative duration.
				if (tempTime > duration)
				{
					BuffManager.instance.StartCoroutine(ShowBuffEnd());
				}
			});
		}
		else if (buffData.continuity == BuffContinuity.Timeliness)
		{
			BuffManager.instance.PlayEffect(fileId, null, root, null, (GameObject gb) =>
			{
				// Buff already destroyed before the effect loaded: recycle the new object rather
				// than keep it.
				if (this == null || isDestory)
				{
					BuffManager.instance.Recycle(gb);
					return;
				}

				effect = gb;
				gb.transform.localPosition = Vector3.zero;
				if (tempTime > duration)
				{
					BuffManager.instance.StartCoroutine(ShowBuffEnd());
				}
			});
		}
	}
	
	/// <summary>
	/// null means no effect: buffRoot -1, no actor, asset "-1", or an actor that is neither Hero
	/// nor Monster. Monsters swap every "_s" in the id by buffSize and GetBuffSize: buffSize 1 with
	/// size 1 or 2 gives "_b"; buffSize 2 gives "_b" for size 1 and "_k" for size 2, so "fx_s"
	/// becomes "fx_k".
	/// </summary>
	private string GetAssetId()
	{
		if (buffData.buffRoot == -1)
		{
			return null;
		}
		if (actor == null)
		{
			return null;
		}
		if (buffData.assetId == "-1")
		{
			return null;
		}
		if (actor is Hero)
		{
			return buffData.assetId;
		}
		else if (actor is Monster)
		{
			var monster = actor as Monster;
			string assetId = buffData.assetId;

			int size = monster.GetBuffSize();
			switch (buffData.buffSize)
			{
			case 1:
				if (size == 1 || size == 2)
				{
					assetId = buffData.assetId.Replace("_s", "_b");
				}
				break;
			case 2:
				if (size == 1)
				{
					assetId = buffData.assetId.Replace("_s", "_b");
				}
				else if (size == 2)
				{
					assetId = buffData.assetId.Replace("_s", "_k");
				}
				break;
			}
			return assetId;
		}

		return null;
	}

	protected void ShowBuffEffect(bool ishow)
	{
		effect.SetActive(ishow);
	}
	
	//依抗性差異，調整時間長度
	public static float GetBuffTime(BuffData buffData, ActorModel activeActorModel, ActorModel actorModel)
	{
		float time = buffData.time;

		// Only Timeliness durations scale, and self-applied buffs keep the base time. A debuff
		// gets base + base*ADJ*(sourceRes − targetRes)/MAX: base 10, ADJ 0.5, MAX 100, source 60,
		// target 20 gives 12. A positive buff only lengthens, when the target out-resists the
		// source.
		if (buffData.continuity == BuffContinuity.Timeliness)
		{
			if (activeActorModel == actorModel)
			{
				return time;
			}

			float activeResistant = activeActorModel.attributes.resistant.value;
			float actorResistant = actorModel.attributes.resistant.value;
			float RESISTANT_MAX = ParameterData.Find(ParameterEnum.RESISTANT_MAX);
			float BUFF_TIME_ADJUST = ParameterData.Find(ParameterEnum.BUFF_TIME_ADJUST);
			if (buffData.buffProperty == BuffProperty.DeBuff)
			{
				time = ((activeResistant - actorResistant) / RESISTANT_MAX) * BUFF_TIME_ADJUST * buffData.time + buffData.time;
			}
			else
			{
				if (activeResistant < actorResistant)
				{
					time = ((actorResistant - activeResistant) / RESISTANT_MAX) * BUFF_TIME_ADJUST * buffData.time + buffData.time;
				}
			}
		}

		return time;
	}
}
