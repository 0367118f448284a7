/*
 * Builds a single test hero for the preview tool once the data and asset modules are ready. Start
 * creates a level 1 partner from the view's teamHero with three talent trees, one treasure and one
 * holy treasure, then asks ActorManager to build the hero. The callback parents the hero under
 * selfRoot, initializes and pauses it, and exposes it through thisActor.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Packet;
using System.Linq;
using System.Collections.Generic;
using Assets.Scripts.Battle.Controller;

public class EffectHeroManager : BaseComponet {
	public EffectEditModeBView topView;			//裝置父物件
	public bool isDebug = false;												//是否開啟除錯模式
	[HideInInspector]
	public Actor thisActor;														//自身物件
	private CrossAreaConsole.TeamHero  vs_teamHero;


	public bool aiRun = true;
	public int group = 1;
	public int aiType = 1;

	IEnumerator Start()
	{
		vs_teamHero = topView.teamHero;
		// Polls once per frame until both modules and the asset table exist, because hero creation
		// below reads them.
		while(TeldatiaModuleManager.dataModule == null || TeldatiaModuleManager.assetModule == null || TeldatiaModuleManager.assetModule.AssetTable == null)
			yield return null;

		Partner p = new  Partner () {id = (int)vs_teamHero, lv = 1, exp = 0, starRank = 1, treasureSid = -1, holyTreasureSid = -1};
		List<TalentTree> lst = new List<TalentTree>();
		lst.Add(new TalentTree(){lv = 1, starRank = 1, sequence = 1});
		lst.Add(new TalentTree(){lv = 1, starRank = 1, sequence = 2});
		lst.Add(new TalentTree(){lv = 1, starRank = 1, sequence = 3});
		p.talentTrees.AddRange(lst);
		List<Equipment> equipList = new List<Equipment>();
		List<Treasure> treasureList = new List<Treasure>();
		List<HolyTreasure> holyTreasureList = new List<HolyTreasure>();
		Partner[] team = new Partner[3]{p, null, null};
		// Each sid in the partner's equipment list becomes one identified Equipment whose own sid
		// is 2000 plus its index.
		for (int i = 0; i< p.equipmentSids.Count; ++i)
		{
			equipList.Add(new Equipment() { sid = 2000 + i, equipId = p.equipmentSids[i], isIdentify = 1});
		}
		Treasure t = new Treasure () { id = 3000, treasureId = 1001};	// 可請參考 TreasureData.id
		t.starRank = 7;	// 寶物星數
		treasureList.Add(t);
		HolyTreasure s = new HolyTreasure() { id = 4000, holyTreasureId = 1003};	// 可請參考 HolyTreasureData.id
		holyTreasureList.Add(s);
		StartCoroutine(ActorManager.instance.CreateHeroRoutine(our: true, partner: p, id: 1000, equipments: equipList, treasures: treasureList, holyTreasures: holyTreasureList, 
		    _starSum: 0, leagueResearchList: null, isFriend: false,  callback: ((x) => {
			x.transform.parent = ActorManager.instance.selfRoot.transform;
			x.transform.localPosition = Vector3.zero;
			thisActor = x.gameObject.GetComponent<Actor>();
			thisActor.group = group;
			thisActor.Initialize();
			// Paused right after Initialize, leaving animation to the preview buttons.
			thisActor.Pause();
			thisActor.model.isDebug = isDebug;
		})));
	}
	
	/// <summary>
	/// Returns every AI entry whose aiGroup equals id, or an empty array when none match.
	/// </summary>
	AIData[] GetAiData(int id)
	{
		AIData[] data = TeldatiaModuleManager.dataModule.LoadSourceData<AIData>();
		return data.Where((x)=>x.aiGroup == id).ToArray();
	}
}
