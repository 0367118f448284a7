/*
 * Drives the league battle scene. It waits for the grid map view to finish loading, then builds
 * one instance of every FSM state by reflection, starts the FSM and registers handlers for the
 * grid-update and join broadcasts. After that, the Unity Update tick goes to the current state.
 * Notifications arrive through OnNotification, which handles chat, home and return clicks itself
 * and passes everything else to the current state. Leaving for the home page or the previous view
 * first switches back to the default server, unless the cross-server system is closed. It then
 * removes the packet handlers and clears the model's static data.
 */
using System;
using UnityEngine;
using Assets.Scripts.LeagueBattle.Controller.FSM;
using Assets.Scripts.LeagueBattle.Event;
using Assets.Scripts.LeagueBattle.View;
using Packet;
using Script.LeagueBattle.Model;
using Script.LeagueBattle.View.GridMap;
using System.Reflection;
using Assets.Scripts.LeagueBattle.Model;

namespace Assets.Scripts.LeagueBattle.Controller
{
    public class LeagueBattleControl : BaseComponet
    {
        public FightUIView fightUIView;

        public FightActionView fightActionView;

        public GridMapView gridMapView;

        /// <summary>
        /// Null until initFSM runs after the map view loads. Update and OnNotification both check
        /// for that.
        /// </summary>
        public FSMSystem fsm;

        public int gridIndex;

        public MusicManager musicManager;

        public void Awake()
        {
            // OnDisable calls StopBGM on this field, so the MusicManager component must be on the
            // same GameObject.
            musicManager = this.GetComponent<MusicManager>();
        }

        private void OnDisable()
        {
            musicManager.StopBGM();
        }

        public void OnDestroy()
        {
            RemoveReceiver();
        }

        public void Init()
        {
            initFSM();
            // Broadcast handlers are registered only after the FSM has been built and started.
            BaseApp.GetNetwork().AddPacketHandler<Packet.LeagueBattleGridUpdatePacketBc>(GridUpdateBcReceiver, -1);
            BaseApp.GetNetwork().AddPacketHandler<Packet.LeagueBattleJoinPacketBc>(JoinBcReceiver, -1);
        }

        public void RemoveReceiver()
        {
            // Called from OnDestroy, and before leaving for the home page or the previous view.
            BaseApp.GetNetwork().RemovePacketHandler<LeagueBattleJoinBattlePacketRes>();
            BaseApp.GetNetwork().RemovePacketHandler<LeagueBattleSetTeamPacketRes>();
            BaseApp.GetNetwork().RemovePacketHandler<LeagueBattleGetBattleOpenStatePacketRes>();
            BaseApp.GetNetwork().RemovePacketHandler<LeagueBattleGetScorePacketRes>();
            BaseApp.GetNetwork().RemovePacketHandler<LeagueBattleGetGridStatePacketRes>();
            BaseApp.GetNetwork().RemovePacketHandler<LeagueBattleSetGridAtkPacketRes>();
            BaseApp.GetNetwork().RemovePacketHandler<LeagueBattleGetRankingPacketRes>();
            BaseApp.GetNetwork().RemovePacketHandler<LeagueBattleGetFightStatePacketRes>();
            BaseApp.GetNetwork().RemovePacketHandler<LeagueBattleSetFlagPacketRes>();
            BaseApp.GetNetwork().RemovePacketHandler<LeagueBattleRecoverPointPacketRes>();

            BaseApp.GetNetwork().RemovePacketHandler<LeagueBattleGridUpdatePacketBc>();
            BaseApp.GetNetwork().RemovePacketHandler<LeagueBattleJoinPacketBc>();
        }

        public void Update()
        {
            if (fsm != null)
            {
                // Each frame goes to whichever state is current, which is where states poll their
                // timers.
                fsm.CurrentState.Update();
            }
        }

        public LeagueBattleModel GetModel()
        {
            // The cast throws InvalidCastException if the app's current model is not a
            // LeagueBattleModel.
            return (LeagueBattleModel)BaseApp.GetModel();
        }

        public FightUIView GetFightUIView()
        {
            return fightUIView;
        }

        public View.GridMap.GridItemView GetGirdItemView(int gridIndex)
        {
            return gridMapView.getGridItemView(gridIndex);
        }

        /// <summary>
        /// 初始化FSM
        /// </summary>
        public void initFSM()
        {
            BaseApp.GetModel().addNotify(this.OnNotification);
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Enum.GetValues returns the values sorted by value, so states are constructed and
            // added in that order.
            System.Array allState = Enum.GetValues(typeof(StateID));
            fsm = new FSMSystem();
            foreach (object state in allState)
            {
                // Each StateID name becomes a class name in this namespace; for example, InitState
                // becomes Assets.Scripts.LeagueBattle.Controller.FSM.InitState. That class is
                // built with a (LeagueBattleControl, StateID) constructor. A StateID with no
                // matching class makes GetType return null, and CreateInstance then throws.
                Type t = assembly.GetType(StateID.GetName(typeof(StateID), state).Insert(0, "Assets.Scripts.LeagueBattle.Controller.FSM."));
                fsm.AddState((FSMState)Activator.CreateInstance(t,this,state));
            }

            fsm.Start();
        }

        public StateID GetFsmState()
        {
            return fsm.CurrentStateID;
        }

        public Camera FindCamera3D()
        {
            return this.transform.Find("3D/3DCamera").GetComponent<Camera>();
        }

        public Camera FindCamera2D()
        {
            // The 2D camera is a sibling named Camera under this object's parent, while the 3D
            // camera is a child of this object.
            return this.transform.parent.Find("Camera").GetComponent<Camera>();
        }

        /// <summary>
        /// 觀察者通知
        /// </summary>
        public override void OnNotification(object sender, EventArgs e)
        {
            // Unity's overloaded equality reports a destroyed GameObject as null, so notifications
            // that arrive after destruction are ignored.
            if (null == this.gameObject)
            {
                return;
            }
            if (sender is GridMapView)
            {
                // Map load completion is what starts the FSM and the broadcast handlers.
                if (e.ToString() == NormalEventArgs.Action.MapViewLoadOk.ToString())
                {
                    this.Init();
                }
            }
            else if (sender is LeagueBattleView)
            {
                string action = e.ToString();
                if (action == OnClickEventArgs.Action.Chat.ToString())
                {
                    //聊天室
                    if (TeldatiaModuleManager.chatroomModule == null)
                        return;
                    fightUIView.CloseFlagList();
                    TeldatiaModuleManager.chatroomModule.Show(this.gameObject);
                }
                else if (action == OnClickEventArgs.Action.Home.ToString())
                {
                    //主城
                    Action<int> LoginBackDefaultServerRespond = (errorCode) => 
                    {
                        // A non-zero code leaves the player in this scene with all handlers still
                        // registered.
                        if (errorCode == 0)
                        {
                            RemoveReceiver();
                            GetModel().ClearStaticData();
                            TeldatiaModuleManager.guiModule.ChangeViewToHomepage();
                        }
                    };
                    // When the cross-server system is closed, no server switch is needed, so the
                    // callback runs at once with success. Otherwise it runs after
                    // LoginBackDefaultServer replies.
                    if (TeldatiaModuleManager.dataModule.systemIdService.IsServerClosed(SystemIdEnum.LEAGUE_TERRITORY_WAR_CROSS))
                        LoginBackDefaultServerRespond.Invoke(0);
                    else
                        TeldatiaModuleManager.networkModule.LoginBackDefaultServer(LoginBackDefaultServerRespond);
                }
                else if (action == OnClickEventArgs.Action.Return.ToString())
                {
                    //回上個畫面
                    if (fsm != null)
                    {
                        //報名時間、配對時間、戰時期間, 可離開, 其他照舊
                        if (fsm.CurrentStateID == StateID.ReadyWaitJoinState ||
                            fsm.CurrentStateID == StateID.ReadyPairingState ||
                            fsm.CurrentStateID == StateID.FightOverState ||//當發生離開戰結算,isJoin : false,join,AnimationState 再發生時回到戰結算
                            fsm.CurrentStateID == StateID.FightNormalState ||
                            fsm.CurrentStateID == StateID.FightNoJoinState ||
                            fsm.CurrentStateID == StateID.FightOverAnimationState)
                        {
                            //離開切離錦標賽
                            Action<int> LoginBackDefaultServerRespond = (errorCode) =>
                            {
                                // On success, the receivers and static data are cleared and the
                                // current view record is removed before switching to the previous
                                // view. A failure only logs the code.
                                if (errorCode == 0)
                                {
                                    RemoveReceiver();
                                    GetModel().ClearStaticData();
                                    ViewManager.RemoveCurrentRecord();
                                    ViewManager.ChangeViewToPrevView(null);
                                }
                                else
                                {
                                    TeldatiaDebug.Log("切換伺服器失敗 : " + errorCode);
                                }
                            };
                            //不需要切回去
                            if (TeldatiaModuleManager.dataModule.systemIdService.IsServerClosed(SystemIdEnum.LEAGUE_TERRITORY_WAR_CROSS))
                                LoginBackDefaultServerRespond.Invoke(0);
                            else
                            TeldatiaModuleManager.networkModule.LoginBackDefaultServer(LoginBackDefaultServerRespond);
                        }
                        else
                        {
                            // Every other state, such as ranking, tutorial, init or team
                            // selection, steps back with ReturnPreState instead of leaving the
                            // scene.
                            fsm.ReturnPreState();
                        }
                    }
                }
            }
            else
            {
                if (fsm != null)
                {
                    // Senders other than GridMapView and LeagueBattleView, including the model and
                    // the panel views, go to the current state, which checks the sender type
                    // itself.
                    fsm.CurrentState.OnNotification(sender, e);
                }
            }
        }

        public static void GridUpdateBcReceiver(LeagueBattleGridUpdatePacketBc res)
        {
            // The broadcast receivers are static and only append the packet to
            // TempData.packetList; nothing is acted on when the packet arrives.
            TempData.packetList.Add(res);
        }

        public static void ScoreBcReceiver(LeagueBattleScoreBcPacket res)
        {
            TempData.packetList.Add(res);
        }

        public static void FlagBcReceiver(LeagueBattleFlagBcPacket res)
        {
            TempData.packetList.Add(res);
        }

        public static void FightActionBcReceiver(LeagueBattleFightActionPacketBc res)
        {
            TempData.packetList.Add(res);
        }

        public static void JoinBcReceiver(LeagueBattleJoinPacketBc res)
        {
            TempData.packetList.Add(res);
        }
    }
}
