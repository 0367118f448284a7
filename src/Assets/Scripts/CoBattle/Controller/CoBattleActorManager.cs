/*
 * Builds and tracks the actors of a cooperative battle, where one machine runs monster AI and the
 * others mirror it over the network. CreateHero turns each CobattleMember into a hidden Hero,
 * stores it in prepHeros by list position and gives it an ActorSync whose partyIndex equals that
 * position. CreateMonster spawns the round's monsters, gives each a negative partyIndex and then
 * decides who drives them: AI runs on the server, while other peers mark monsters as
 * client-driven. Disconnect later moves a dropped player's hero out of the party index range and
 * hands it to AI.
 */
using System.Collections;
#region HeaderFile
using System.Collections.Generic;

using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.CoBattle.Controller.Net;
using Assets.Scripts.CoBattle.Model;
using Packet;
using UnityEngine;
using Assets.Scripts.Battle.Model;
#endregion

namespace Assets.Scripts.CoBattle.Controller
{
    public class CoBattleActorManager : ActorManager
    {
        public CoBattleActorManager()
            : base()
        {
        }

        /// <summary>
        /// The cast yields null when the shared instance was created as a plain ActorManager, so
        /// CoBattleStageManager must create this subclass for the accessor to work.
        /// </summary>
        public new static CoBattleActorManager Instance
        {
            get { return instance as CoBattleActorManager; }
        }

		/// <summary>
		/// 断线后的处理代码
		/// </summary>
		/// <param name="index"></param>
		public void Disconnect(int index)
		{
			//设置补位
			Hero hero = GetHeroByPartyIndex(index);
			// Expects a hero at this index; GetHeroByPartyIndex returns null for an unknown index
			// and the next line would then fail.
			ActorSync hc = hero.GetActorSync();
			// Moves the index far below the monster range of -1, -2, and so on, so later lookups
			// by the old index no longer find it. For example, index 2 becomes -100002.
			hc.partyIndex = -100000 - hc.partyIndex;
			// From here AI steers the hero locally instead of network input.
			hero.SetAiMode(AIMode.Normal);
			hero.isClient = false;

			// Re-applies the server or client split to every monster after the party change.
			InitMonsterControll();
		}

		/// <summary>
		/// Linear scan of prepHeros that skips empty slots and returns the first hero whose
		/// ActorSync carries this index, or null when none matches.
		/// </summary>
		public Hero GetHeroByPartyIndex(int partyIndex)
        {
            ActorSync hc = null;
            foreach (var hero in prepHeros)
            {
                if (hero != null)
                {
                    hc = hero.GetActorSync();
                    if (hc.partyIndex == partyIndex)
                    {
                        return hero;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Indexes the shared actor table directly; unlike GetHeroByPartyIndex, it takes the id
        /// used in CreateHeroRoutine and has no not-found case.
        /// </summary>
        public Actor GetActorByPartyIndex(int partyIndex)
        {
            return all[partyIndex];
        }

        /// <summary>
        /// Creates the members one at a time in list order, each waiting for the previous asset
        /// load to finish, so slot i in prepHeros and the party index both match the member's
        /// position in partners.
        /// </summary>
        public IEnumerator CreateHero(List<CobattleMember> partners)
        {
            CobattleMember p;
            int i = 0;
            while (i < partners.Count)
            {
                p = partners[i];
                // Only the first partner of each member is turned into a hero.
                Partner partner = p.partnerInfo.partnerDatas[0];
                var equipList = p.partnerInfo.equipments;
                var treasureList = p.partnerInfo.treasures;
                var holyTreasureList = p.partnerInfo.holyTreasures;
                // The lambda captures i, but it runs at the end of CreateHeroRoutine before i++
                // executes, so it still sees this member's index.
                yield return StartCoroutine(CreateHeroRoutine(partner, i, equipList, treasureList, holyTreasureList, 0, null,
                    (x) =>
                    {
                        Hero hero = x.gameObject.GetComponent<Hero>();
                        ActorManager.instance.prepHeros[i] = hero;
                        hero.group = GroupType.Player;
                        // The hero starts inactive and stays hidden until later battle flow
                        // enables it.
                        hero.gameObject.SetActive(false);
                        hero.playerName = p.nickname;
                        InitSync(hero, i);
                    }));
                i++;
            }
        }

        /// <summary>
        /// Loads the hero's model and treasure assets in one batch, builds the model, computes its
        /// stats, attaches treasures, then registers the hero in the actor table under id and
        /// passes it to the callback.
        /// </summary>
        public virtual IEnumerator CreateHeroRoutine(Partner partner, int id,
            List<Equipment> equipments,
            List<Treasure> treasures,
            List<HolyTreasure> holyTreasures,
            int _starSum, 
            List<LeagueResearch> leagueResearchList,
            System.Action<Hero> callback)
        {
            AssetWork work = TeldatiaModuleManager.assetModule.CreateWork();
            PartnerData pd = partner.detail;
            ParacleteData paracle = partner.detail.paraclete;

            // 处理宝物
            string treasueAsset = GetHeroTreasureAsset(false, partner, treasures);
            string holyTreasueAsset = GetHeroHolyTreasureAsset(false, partner, holyTreasures);

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            work.list.Add(pd.battleModel);
            work.list.Add(treasueAsset);
            // The holy treasure asset joins the batch only when one was found, while the treasure
            // asset is always requested.
            if (holyTreasueAsset != string.Empty)
            {
                work.list.Add(holyTreasueAsset);
            }
            // Everything below uses the loaded assets, so it must wait until the batch completes.
            yield return StartCoroutine(work.Wait());

            //创建模型
            GameObject heroGameObject = CreateActor3DModel(work, pd.battleModel);

           //attach Model
            Hero hero = heroGameObject.GetComponent<Hero>();
            hero.GetModel().SetPartner(partner);

            PartnerTotalAbility ability = new PartnerTotalAbility();
            PartnerTotalSkillAndBuff skillAndBuff = new PartnerTotalSkillAndBuff();
            PartnerTotalBonusValue bonusValue = new PartnerTotalBonusValue();
            // Parents the hero under the manager's own root object.
            heroGameObject.transform.parent = selfRoot.transform;

            // If any list is supplied, stats come from those lists plus star and research data;
            // only when all three are null does it use the local player's own partner data.
            // CreateHero passes each member's lists, so its members take the first branch unless
            // all three are null.
            if (equipments != null || treasures != null || holyTreasures != null)
            {
                ability = TeldatiaModuleManager.dataModule.partnerService.GetRivalPartnerTotalAbility(partner, equipments, treasures, holyTreasures, _starSum, leagueResearchList);
                skillAndBuff = TeldatiaModuleManager.dataModule.partnerService.GetRivalPartnerTotalSkillAndBuff(partner, equipments, treasures, holyTreasures);
                bonusValue = TeldatiaModuleManager.dataModule.partnerService.GetRivalPartnerTotalBonusValue(partner, leagueResearchList); 
            }
            else
            {
                ability = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalAbility(partner);
                skillAndBuff = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalSkillAndBuff(partner);
                bonusValue = TeldatiaModuleManager.dataModule.partnerService.GetMyPartnerTotalBonusValue(partner);
            }

            hero.GetModel().InitProperties(ability, skillAndBuff, bonusValue, false);
            CreateTreasure(work, treasueAsset, heroGameObject);
            CreateHolyTreasure(work, holyTreasueAsset, heroGameObject);
            
            hero.model.SetID(id);
            //init render
            hero.Initialize();

            // The id doubles as the lookup key for GetActorByPartyIndex.
            all.Add(id, hero);
            if (callback != null)
                callback(hero);
        }

#region CreatePlayer
        /// <summary>
        /// 初始化网络同步脚本
        /// </summary>
        /// <param name="hero"></param>
        /// <param name="index"></param>
        private void InitSync(Hero hero, int index)
        {
            // A local hero has its party index equal to CoBattleModel's partyIndex and becomes the
            // hero this client controls; every other hero is marked as client-driven and follows
            // synced data.
            ActorSync hc = hero.gameObject.AddComponent<ActorSync>();
            hc.partyIndex = index;
            if (hc.partyIndex == CoBattleModel.instance.partyIndex)
            {
                ActorManager.instance.SetUseHero(hero);
				hero.isClient = false;
            }
            else
            {
				hero.isClient = true;
			}
        }
#endregion
        #region CreateMonster
        
        /// <summary>
        /// Monster sync indices must be assigned before control is split, so InitSyncAction runs
        /// before InitMonsterControll and both wait until CreateMonsters finishes.
        /// </summary>
        public IEnumerator CreateMonster()
        {
			RoundData[] roundGroup = BattleModel.instance.GetRoundDataArray();

			IBattleService battleService = TeldatiaModuleManager.dataModule.battleService;
			// An empty reward list is passed to monster creation.
			long[] rewards = new long[]{};

			yield return StartCoroutine(CreateMonsters(roundGroup, rewards));

			InitSyncAction();
			InitMonsterControll();
		}

        /// <summary>
        /// Numbers the enemies from GetEnemyList(1) as -1, -2, -3 and so on, in enumeration order,
        /// keeping them apart from the non-negative hero indices. Every peer must enumerate the
        /// same order for the indices to match.
        /// </summary>
        void InitSyncAction()
        {
            IEnumerable<Actor> serverMonsters = GetEnemyList(1);
            int monsterSize = -1;
            foreach (var monster in serverMonsters)
            {
                ActorSync ms = monster.gameObject.AddComponent<ActorSync>();
                ms.partyIndex = monsterSize;
                monsterSize -= 1;
            }
        }

        /// <summary>
        /// Only the server runs monster AI; on every other peer AI is halted and the monster is
        /// marked as client-driven.
        /// </summary>
        void InitMonsterControll()
        {
            IEnumerable<Actor> serverMonsters = GetEnemyList(1);

            foreach (var monster in serverMonsters)
            {
                if (!CoBattleModel.instance.IsServer())
                {
                    monster.aiControll.isRun = false;
					monster.isClient = true;
				}
                else
                {
					monster.aiControll.isRun = true;
					monster.isClient = false;
				}
            }
        }
        #endregion
    }
}
