/*
 * Sets up the battle's first flow step. On entry it gives each of up to four prepared heroes two
 * AI tables, one for type 1 and one for type 2, picked by the hero's paraclete type and friend
 * flag. It then places the camera at the scene's start point, routes gesture notifications to the
 * battle controller and moves straight on to the map-showing state. Update and notifications do
 * nothing here, so the state's work is the entry call alone.
 */
using System;
using UnityEngine;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.Controller.Manager;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using System.Linq;

namespace Assets.Scripts.Battle.Controller.Flow.FSM
{
    public class InitState : FlowFSMState
    {
        /// <summary>
        /// Built once in the constructor and reused on every entry.
        /// </summary>
        Transition toShowMap;

        public InitState(BattleController lbc, int state)
            : base(lbc, state)
        {
            toShowMap = new Transition((int)BattleFSM.ShowMap);
        }

        public override void OnEnter(FSMState<BattleController> preState, object message = null)
        {
            // Reads exactly slots 0 to 3 of prepHeros and skips any that are null.
            for (int index = 0; index < 4; index++){
                Hero thisHero = ActorManager.instance.prepHeros[index];
                if (thisHero == null) continue;
                AIData[] offActiveAI = GetAiData(thisHero.GetParacleteData(), 1, thisHero.IsFriend());
                AIData[] autoAI = GetAiData(thisHero.GetParacleteData(), 2, thisHero.IsFriend());
                thisHero.InitAiData(offActiveAI, autoAI, OutSideData.ControlType);
            }

            var startPoint = SceneRoot.Inst.GetStartPoint();
            CameraManager.instance.SetStartPos(startPoint);
            // From here on, gestures seen by the camera's GestureManager reach the controller's
            // OnNotification.
            CameraManager.instance.GetComponent<GestureManager>().addNotify(BattleController.instance.OnNotification);
            // The transition comes last, so AI data and the camera are ready before the map is
            // shown.
            controller.fsm.PerformTransition(toShowMap);
        }

        AIData[] GetAiData(ParacleteData paracleteData,int type, bool isFriend = false)
        {
            // Every AI row is loaded on each call and filtered by group, so each hero costs two
            // loads and scans; a group id with no rows gives an empty array.
            AIData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<AIData>();
            int id = GetAiId(paracleteData, type, isFriend);
            return datas.Where(x => x.aiGroup == id).ToArray();
        }

        /// <summary>
        /// Maps paraclete type, table type and friend flag to an AI group id. A friend gets 105 or
        /// 106 whatever the type, so both of its tables hold the same rows. For a non-friend
        /// Archer, type 1 gives 108 and type 2 gives 102. Other paraclete types, or types other
        /// than 1 and 2, keep the default 101.
        /// </summary>
        public int GetAiId(ParacleteData paracleteData, int type, bool isFriend = false)
        {
            int id = 101;

            if (paracleteData.paracleteType == Constants.ParacleteType.Soldier)
            {
                if (isFriend) id = 105;
                else if (type == 1) id = 107;
                else if (type == 2) id = 101;
            }
            else if (paracleteData.paracleteType == Constants.ParacleteType.Magician || paracleteData.paracleteType == Constants.ParacleteType.Archer)
            {
                if (isFriend) id = 106;
                else if (type == 1) id = 108;
                else if (type == 2) id = 102;
            }
            return id;
        }

        public override void Update()
        {

        }

        public override void OnNotification(object sender, EventArgs e)
        {

        }
    }
}
