/*
 * Test setup for a two-player battle. StartFight spawns the same partner id twice: as party 0
 * under the own side's root and as party 1 under the enemy root. Each hero is built with fixed
 * level-1 stats, three talent trees, one treasure and one holy treasure. Each spawned hero gets an
 * ActorSync with its party index, and only the hero owned by this client gets AI data.
 * OnNotification reads a partner id and party index from matching messages and only logs them.
 * CreateMonster can place a placeholder monster from the gbActor prefab.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Packet;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Hero=Assets.Scripts.Battle.Controller.ActorPackage.Hero;
using Assets.Scripts.Battle.Controller.Ai;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.CoBattle.Event;
using Assets.Scripts.CoBattle.Model;

namespace Assets.Scripts.CoBattle.Controller.Net
{
//負責創角1隻/怪1隻
public class TestActorManagerSync : NetSync
{
	ActorManager actorManager;
	string cmdPartnerId="Pid";
	string cmdPartyIndex="Pindex";
	/// <summary>
	/// Registration happens in Start, after the Awake calls of objects loaded with the scene, so
	/// SyncActionController.instance is already set by then.
	/// </summary>
	void Start()
    {
        table=new Hashtable();
		SyncActionController.instance.addNotify(OnNotification);
		actorManager = GetComponent<ActorManager>();
	}

    public void StartFight(int pid)
    {
        // The second argument becomes the hero's party index and the third its group, which puts
        // the two heroes on opposite sides.
        CreateHero(pid,0, 0, true, ActorManager.instance.selfRoot.transform);
        CreateHero(pid, 1, 1, true, ActorManager.instance.enemyRoot.transform);
    }
	

	public override void OnNotification(object sender, EventArgs e)
	{
		int targetId=System.Convert.ToInt32((e as SyncEventArgs).model[0]);
		// The command is read here as a string, while SyncActionController sends an int, so command is
		// null. This override also does not check partyIndex.
		string command=(e as SyncEventArgs).model[1] as string;
		Hashtable json=(e as SyncEventArgs).model[2] as Hashtable;
		if(targetId!=cmdTarget)
			return;
		// Expects the data table to carry Pid and Pindex; Convert.ToInt32 gives 0 for a missing
		// key.
		int buyId=System.Convert.ToInt32(json[cmdPartnerId]);
		int partyIndex=System.Convert.ToInt32(json[cmdPartyIndex]);
		Debug.Log("執行開戰同步指令"+buyId+" "+partyIndex);
    }


    void CreateHero(int pid, int numberId, int group, bool islocal, Transform parent)
    {

        Partner partner = new Partner(){
            id = pid,     
            lv = 1,       
            exp = 0,      
            starRank = 1,
            treasureSid = -1,  
            holyTreasureSid = -1
        };
        List<TalentTree> talentTrees = new List<TalentTree>();
        talentTrees.Add(new TalentTree() { lv = 1, starRank = 1, sequence = 1 });
        talentTrees.Add(new TalentTree() { lv = 1, starRank = 1, sequence = 2 });
        talentTrees.Add(new TalentTree() { lv = 1, starRank = 1, sequence = 3 });
        partner.talentTrees.AddRange(talentTrees);
        
        List<Equipment> equipments = new List<Equipment>();
		List<Treasure> treasures=new List<Treasure>();
		List<HolyTreasure> holyTreasures=new List<HolyTreasure>();
		Partner[] pets=new Partner[3]{partner,null,null};
		// Adds one equipment entry per equipment sid on the partner, with sids numbered from 2000;
		// for example, three sids give 2000, 2001 and 2002.
		for (int i = 0; i < partner.equipmentSids.Count; i++)
		{
			equipments.Add(new Packet.Equipment { sid = 2000 + i, equipId = partner.equipmentSids[i], isIdentify = 1 });
		}
		Treasure treasure = new Treasure() { id = 3000, treasureId = 1001, starRank = 7 };
		treasures.Add(treasure);
		HolyTreasure holyTreasure = new HolyTreasure() { id = 4000, holyTreasureId = 1003 };
		holyTreasures.Add(holyTreasure);
        StartCoroutine(actorManager.CreateHeroRoutine(false,
            partner,    
			numberId,
            equipments,      
            treasures, 
            holyTreasures, 
            0, 
            null, 
            false,
            x =>
            {
                // Runs once the hero has been created: it is parented, centred on the root and
                // given its side.
                x.transform.parent = parent;
                x.transform.localPosition = Vector3.zero;

                Hero hero = x.gameObject.GetComponent<Hero>();
                hero.group = group;

                ActorSync actorSync = hero.gameObject.AddComponent<ActorSync>();
				// The party index doubles as the sync owner, so IsLocal is true only on the client
				// whose partyIndex matches.
				actorSync.partyIndex=numberId;
				//目前僅啟動該角色AI
                if (actorSync.partyIndex == CoBattleModel.instance.partyIndex)
                {
                    // Loads every AI row of group 104; afterwards, for party index 0 or 1, the
                    // AI's run flag is switched off.
                    hero.InitAI(GetAiData(104));
					if(actorSync.partyIndex==1)
						hero.GetComponent<AIController>().isRun=false;
					if(actorSync.partyIndex==0)
						hero.GetComponent<AIController>().isRun=false;
                }
            }));
    }

    //測試生成假物件
	void CreateMonster(Transform parent,int partyIndex)
	{
		Actor monster = CreateUtils.CreateByPrefab(gbActor, parent, true).GetComponent<Actor>();
		monster.group = 1;
		// The monster is registered in the manager with its party index as the key.
		ActorManager.instance.all.Add(partyIndex,monster);

		Monster monsterScript=(monster as Monster);
		monsterScript.GetModel().InitProperties(partyIndex,GetMonsterData(), monsterScript, 0);
		monsterScript.GetComponent<AIController>().enabled=false;
		ActorSync actorSync =  monster.gameObject.AddComponent<ActorSync>();
		actorSync.partyIndex=partyIndex;
		monster.Initialize();
		// Moves the monster to x = 5 while keeping its local y and z.
		monster.transform.localPosition=new Vector3(5,monster.transform.localPosition.y,monster.transform.localPosition.z);
	}
	

	private MonsterData GetMonsterData()
    {
        MonsterData[] dataList = TeldatiaModuleManager.dataModule.LoadSourceData<MonsterData>();
        // Falls back to the first row when no row has id 0; an empty list makes dataList[0] throw.
        MonsterData monsterData = dataList.FirstOrDefault(x => x.id == 0);
        if (monsterData == null)
            return dataList[0];
        return monsterData;
    }
	private AIData[] GetAiData(int id)
    {
        // Returns every AI row whose aiGroup equals id, or an empty array when none do.
        return TeldatiaModuleManager.dataModule.LoadSourceData<AIData>().Where(x => x.aiGroup == id).ToArray();
    }

	
	//test
	public GameObject gbActor;
}
}
