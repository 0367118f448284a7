/*
 * Sets up a test battle with no login flow. On Start it runs a coroutine that polls each frame
 * until the data module and its mission service exist. It then builds a battle info from the
 * inspector fields and the team hero ids held by CrossAreaConsole. Each partner is made at the
 * shared charLv and rank, and gets talent trees either derived from the talent service or fixed at
 * level 1. The same partners are also written into the partner service, and the scene's BattleView
 * is made current and initialized with that battle info.
 */
using System;
using System.Collections;
using Packet;
using UnityEngine;

namespace Assets.Scripts.Battle
{
    public class BattleTestLogin : BaseComponet
    {
        /// <summary>
        /// Mission to load; 0 keeps the default mission id in LoginOk.
        /// </summary>
        public int missionId;

        /// <summary>
        /// Level and star rank given to every partner built by CreatePartner.
        /// </summary>
        public int charLv;
        public int rank;
        /// <summary>
        /// When true, talent levels come from charLv through the talent service; when false, three
        /// level-1 trees are added instead.
        /// </summary>
        public bool isUseTalent;

        public void Start()
        {
            TeldatiaDebug.Log("test");
            StartCoroutine(Run());
        }

        public System.Collections.IEnumerator Run()
        {
            // Yields one frame at a time, because LoginOk reads missionService and CreatePartner
            // may read talentService from this module.
            while (TeldatiaModuleManager.dataModule == null || TeldatiaModuleManager.dataModule.missionService == null)
            {
                yield return null;
            }
            LoginOk();
        }

        private Partner CreatePartner(long idvalue)
        {
            Partner partner = new Partner
                              {
                                  id = idvalue, lv = charLv, exp = 0, starRank = rank, treasureSid = -1,
                                  holyTreasureSid = -1
                              };
            // For each talent slot, lv counts up while the partner level required for lv is at
            // most partner.lv, so lv stops at the first level whose requirement exceeds charLv.
            // For example, requirements 1, 10 and 20 for lv 0, 1 and 2 with charLv 15 give lv 2.
            if (isUseTalent)
            {
                System.Collections.Generic.List<TalentTree> talentTrees = new System.Collections.Generic.List<TalentTree>();
                ITalentService talentService = TeldatiaModuleManager.dataModule.talentService;
                foreach (TalentData talent in partner.detail.talent)
                {
                    int lv = 0;
                    while (
                        talentService.GetUpTalentLvRequestPartnerLv(partner.detail.id, talent.location, lv) <=
                        partner.lv)
                    {
                        lv++;
                    }
                    int starRank = partner.starRank;

                    talentTrees.Add(new TalentTree {lv = lv, starRank = starRank, sequence = talent.location});
                }
                // The same level search runs over the talentType entries, and their trees are
                // appended after the talent entries.
                foreach (TalentData talent in partner.detail.talentType)
                {
                    int lv = 0;
                    while (
                        talentService.GetUpTalentLvRequestPartnerLv(partner.detail.id, talent.location, lv) <=
                        partner.lv)
                    {
                        lv++;
                    }
                    int starRank = partner.starRank;

                    talentTrees.Add(new TalentTree { lv = lv, starRank = starRank, sequence = talent.location });
                }

                partner.talentTrees.AddRange(talentTrees);
            }
            else
            {
                System.Collections.Generic.List<TalentTree> talentTrees = new System.Collections.Generic.List<TalentTree>();
                // Fixed trees for sequences 1 to 3, each at level 1 with the inspector rank.
                talentTrees.Add(new TalentTree {lv = 1, starRank = rank, sequence = 1});
                talentTrees.Add(new TalentTree { lv = 1, starRank = rank, sequence = 2 });
                talentTrees.Add(new TalentTree { lv = 1, starRank = rank, sequence = 3 });
                partner.talentTrees.AddRange(talentTrees);
            }

           
            return partner;
        }

        void LoginOk()
        {
            notify(null);

            // A nonzero missionId replaces this default mission.
            MissionData missionData = TeldatiaModuleManager.dataModule.missionService.GetMissionData(1300000410); 
            if (missionId != 0)
            {
                missionData = TeldatiaModuleManager.dataModule.missionService.GetMissionData(missionId);
            }

            CommonBattleInfo battleInfo = new CommonBattleInfo(CommonBattleType.Battle, missionData);
            // The fourth slot gets a partner only when CrossAreaConsole reports a friend and is
            // null otherwise; each hero id is cast to int before being passed as the long id.
            battleInfo.team = new Partner[]
            {
                CreatePartner((int)CrossAreaConsole.Instance.vs_teamHero[0]), 
                CreatePartner((int)CrossAreaConsole.Instance.vs_teamHero[1]), 
                CreatePartner((int)CrossAreaConsole.Instance.vs_teamHero[2]), 
                CrossAreaConsole.Instance.HaveFriend ? CreatePartner((int)CrossAreaConsole.Instance.vs_teamHero[3]) : null
            };

            var module = TeldatiaModuleManager.FindModule<DataModule>();
            IPartnerService partnerService = module.partnerService;
            // Only the first three team members are registered with the partner service; the
            // friend slot is left out.
            partnerService.partners = new Partner[]
            {
                battleInfo.team[0],
                battleInfo.team[1],
                battleInfo.team[2]
            };

            // The BattleView found in the scene becomes the current view, and its Initialize
            // coroutine runs on this component.
            ViewManager.Inst.CurrentView =UnityEngine.Object.FindObjectOfType<BattleView>();
            StartCoroutine(ViewManager.Inst.CurrentView.Initialize(battleInfo));
        }
    }
}
