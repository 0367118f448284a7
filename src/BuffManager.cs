/*
 * Scene singleton serving as coroutine host and effect pool for Buff, as factory mapping classType
 * to Buff subclasses, and as the damage-time handler for lifesteal and reflected damage.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.View;
using static Formula;
using System.Linq;

public class BuffManager : BaseView
{
	public static BuffManager instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public void OnDestroy()
	{
		instance = null;
	}

	public BuffData GetBuffDataById(long Id)
	{
		// Linear search over all loaded BuffData; null when the id is absent.
		return TeldatiaModuleManager.dataModule.LoadSourceData<BuffData>().FirstOrDefault(x => x.id == Id);
	}

	/// <summary>
	/// 角色承受傷害執行吸血等處理
	/// </summary>
	public void ActorHurtToExecuteBuff(Result damage, Actor attack, Actor defender)
	{
		float bloodSuckingRate = 0;
		foreach (var buff in attack.model.buffPool)
		{
			bloodSuckingRate += buff.buffData.bloodSucking;
		}

		if (bloodSuckingRate != 0)
		{
			// Sign is flipped before adding to hp: damage.value −200 with a 10 rate heals 20. The
			// int cast affects only the displayed text.
			float bloodSucking = -damage.value * (bloodSuckingRate / 100f);

			Formula.Result damageBs = new Formula.Result();
			damageBs.value = (int)bloodSucking;
			attack.GetActorView().ShowHurtText(damageBs);
			attack.model.attributes.hp.value += bloodSucking;
			TeldatiaDebug.Log(string.Format("{0}攻擊{1},吸血血量({2})", attack, defender, bloodSucking));
		}

		float reboundInjuryRate = 0;
		foreach (var buff in defender.model.buffPool)
		{
			// Reflection counts defender buffs whose type matches the attack's property type, plus
			// types 3 and 4, which count for every attack.
			if (buff.buffData.reboundInjuryType == damage.atkPropertyType || 
				buff.buffData.reboundInjuryType == 3 || 
				buff.buffData.reboundInjuryType == 4)
			{
				//符合當前攻擊的傷害形式反彈傷害
				reboundInjuryRate += buff.buffData.reboundInjury;
			}
		}

		if (reboundInjuryRate != 0)
		{
			// Summed rate is a percentage of damage.value, rounded to an int before DoBuffHurt.
			int reboundInjury = UnityEngine.Mathf.RoundToInt(damage.value * (reboundInjuryRate / 100));
			attack.DoBuffHurt(reboundInjury);
			TeldatiaDebug.Log(string.Format("{0}反彈({1})傷害血量給{2}", defender, reboundInjury, attack));
		}
	}

	//Create Buff
	public static Buff CreateBuff(int buffId, int activeActorId, Actor actor)
	{
		// Source actor is looked up by id in ActorManager.all before delegating to the data
		// overload.
		var activeActor = ActorManager.instance.all[activeActorId];
		BuffData buffData = instance.GetBuffDataById(buffId);
		return CreateBuff(buffData, activeActor, actor);
	}

	public static Buff CreateBuff(BuffData buffData, Actor activeActor, Actor actor)
	{
		Buff buff = null;
		switch (buffData.classType)
		{
			case 001:
				buff = new Buff_001();
			break;

			case 999:
				buff = new Buff_999();
			break;

			case 997:
				buff = new Buff_997();
			break;

			case 996:
				buff = new Buff_996();
			break;

			case 995:
				buff = new Buff_995();
			break;

			case 994:
				buff = new Buff_994();
			break;
		}

		buff.buffData = buffData;
		//發動人
		buff.activeActor = activeActor;
		//吃Buff的人
		buff.actor = actor;
		// Duration is fixed at creation from both models' resistance.
		buff.duration = Buff.GetBuffTime(buffData, activeActor.model, actor.model);
		return buff;
	}
	
	BuffData GetBuffData(string id)
	{
		return TeldatiaModuleManager.dataModule.LoadSourceData<BuffData>().FirstOrDefault(x => x.assetId == id);
	}
}
