/*
 * Spawns count copies of the view's monster prefab once the modules are ready. Each copy is
 * registered with ActorManager and initialized from the MonsterData row chosen by monsterId, and
 * thisActor ends up as the last one created.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller;

public class EffectMonsterManager : MonoBehaviour {
	
	public EffectEditModeBView topView;		//裝置父物件
	public bool isDebug = false;											//是否開啟除錯模式

	private GameObject gbActor;
	public long monsterId;
	[HideInInspector]
	public Actor thisActor;														//自身物件
	
	public int group = 2;
	public int aiType = 1;
	public int count = 1;


	
	IEnumerator Start()
	{
		gbActor = topView.MonsterObject;
		// Waits until the asset module, its asset table and dataModule all exist, since dataModule
		// is used later without a wait.
		while(TeldatiaModuleManager.assetModule == null || TeldatiaModuleManager.assetModule.AssetTable == null || TeldatiaModuleManager.dataModule == null)
			yield return null;
		for(int i = 0; i < count; i++){
			CreateActor();
		}

	 }

	private void CreateActor()
	{
		Actor mon = CreateUtils.CreateByPrefab(gbActor, transform, true).GetComponent<Actor>();
		mon.group = group;
		ActorManager.instance.all.Add(ActorManager.instance.NextID(), mon);
		// The prefab's Actor must be a Monster, or this cast yields null and the next line throws.
		Monster monster = mon as Monster;
		monster.GetModel().InitProperties(ActorManager.instance.NextID(), GetMonsterData(), monster, 0, aiType);
		mon.Initialize();
		mon.model.isDebug = isDebug;
		thisActor = mon;
		(mon as Monster).Resume();
	}
	
	
	/// <summary>
	/// Falls back to the first row when monsterId matches no entry; an empty table makes data[0]
	/// throw.
	/// </summary>
	MonsterData GetMonsterData()
	{
		MonsterData[] data = TeldatiaModuleManager.dataModule.LoadSourceData<MonsterData>();
		MonsterData monsterData = data.FirstOrDefault((x)=>x.id == monsterId);
		if(monsterData == null)
			return data[0];
		else
			return monsterData;
	}
	
	
}
