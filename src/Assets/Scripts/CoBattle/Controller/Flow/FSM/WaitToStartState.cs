/*
 * Holds the battle until every party member reports ready. OnEnter places and sets up up to four
 * prepared heroes and makes slot 0 the hero in use. Update rechecks CoBattleModel each frame and,
 * about once a second until all are ready, marks this client's slot ready and broadcasts it
 * through FlowSync. Once all are ready it goes to init, and OnExit hides the ready screen.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Model;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.CoBattle.View;
using Assets.Scripts.CoBattle.Controller.Net;
using Assets.Scripts.CoBattle.Model;
using OutSideData = Assets.Scripts.Battle.Model.OutSideData;

namespace Assets.Scripts.CoBattle.Controller.Flow.FSM
{
    public class WaitToStartState : FlowFSMState<CoBattleController>
    {
        private Transition toInit;

        private float tempTime;

        public WaitToStartState(CoBattleController lbc, int state)
            : base(lbc, state)
        {
            toInit = new Transition(Transition.TransType.TT_INIT);
        }

        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            // Resets the resend timer, so the first ready broadcast goes out only after more than
            // 1 s in this state.
            tempTime = 0;
            InitHero();
            Hero olHero = ActorManager.instance.GetUseHero();
            // The local player starts on prepared hero 0; ChangeHero runs only when another hero
            // is in use.
            if (olHero != ActorManager.instance.prepHeros[0])
                ActorManager.instance.ChangeHero(olHero, ActorManager.instance.prepHeros[0]);
        }

        public override void OnExit()
        {
            GameReadyView.instance.gameObject.SetActive(false);
            BattleView.instance.SetClickedUIActived(true);
        }

        public override void Update()
        {
            tempTime += Time.deltaTime;
            // The ready check comes before the timer, so once all are ready no further broadcast
            // is sent.
            if (CoBattleModel.instance.IsAllReady())
            {
                controller.fsm.PerformTransition(toInit);
            }
            else if (tempTime > 1)
            {
                // Resets to 0 rather than subtracting 1, so any overshoot past 1 s is dropped and
                // the broadcast repeats a little over once a second.
                tempTime = 0f;
                CoBattleModel.instance.SetReadyIndex(CoBattleModel.instance.partyIndex);
                CoBattleModel.instance.GetComponent<FlowSync>().CmdGameReady();
            }
        }

        public override void OnNotification(System.Object sender, System.EventArgs e)
        {
        }

        private void InitHero()
        {
            List<Transform> heroPos = SceneRoot.Inst.GetHeroStartBegin();
            int ctrlType = OutSideData.ControlType;
            // Walks four fixed slots. prepHeros needs at least four entries, and heroPos needs a
            // start point at the index of each filled slot; null slots are skipped.
            for (int i = 0; i < 4; i++)
            {
                Hero hero = ActorManager.instance.prepHeros[i];
                if (hero == null)
                    continue;
                hero.transform.position = heroPos[i].position;
                hero.gameObject.SetActive(true);
                // Each hero gets two AI sets, for type 1 and type 2, picked by GetAiId from its
                // paraclete type and friend flag.
                AIData[] progressData = GetAiData(hero.GetParacleteData(), 1, hero.IsFriend());
                AIData[] heroData = GetAiData(hero.GetParacleteData(), 2, hero.IsFriend());
                hero.InitAiData(progressData, heroData, OutSideData.ControlType);
                // AI keeps running for the hero in use and for any slot CoBattleModel reports
                // offline; every other hero has its AI stopped.
                if (hero != ActorManager.instance.GetUseHero() && !CoBattleModel.instance.IsOffline(i))
                    hero.aiControll.isRun = false;
            }

            ActorManager.instance.notify(MvEventArgs.GetInstance(MvEventArgs.Action.InitTeam));
        }

        AIData[] GetAiData(ParacleteData paracleteData, int type, bool isFriend = false)
        {
            AIData[] ary = TeldatiaModuleManager.dataModule.LoadSourceData<AIData>();
            int AiId = GetAiId(paracleteData, type, isFriend);
            // Returns every loaded AIData whose aiGroup equals the id, or an empty array if none
            // matches.
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(ary, x => { return x.aiGroup == AiId; }));
        }

        /// <summary>
        /// isFriend outranks type. Soldier gives friend 105, type 1 107, type 2 101; Magician or
        /// Archer gives friend 106, type 1 108, type 2 102. Any other paraclete type, or an
        /// unfriendly hero with a type other than 1 or 2, gives 101. A friendly Archer thus gets
        /// 106 whatever the type.
        /// </summary>
        public int GetAiId(ParacleteData paracleteData, int type, bool isFriend = false)//1.远程  2.近战
        {
            var id = 101;
            if (paracleteData.paracleteType == Constants.ParacleteType.Soldier)
            {
                if (isFriend)
                {
                    id = 105;
                }
                else if (type == 1)
                {
                    id = 107;
                }
                else if (type == 2)
                {
                    id = 101;
                }
            }

            if (paracleteData.paracleteType == Constants.ParacleteType.Magician || paracleteData.paracleteType == Constants.ParacleteType.Archer)
            {
                if (isFriend)
                {
                    id = 106;
                }
                else if (type == 1)
                {
                    id = 108;
                }
                else if (type == 2)
                {
                    id = 102;
                }
            }

            return id;
        }
    }
}
