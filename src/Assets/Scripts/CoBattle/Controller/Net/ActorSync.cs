/*
 * Keeps one actor in step across the co-op party. Start hooks this component to the actor, its
 * model, view and mover, and adds a MoveSync and, for heroes, an ActorThrowSync that share its
 * partyIndex. Local events arrive through OnNotification, which turns them into Cmd calls; each
 * Cmd sends only on the local copy. Received commands come back through RunRpc, whose Rpc methods
 * apply them to the actor here.
 */
using System;
using System.Collections;

using Assets.Scripts.Battle.Controller.ActorPackage;
using UnityEngine;
using Assets.Scripts.Battle.Event;
using Assets.Scripts.Battle.Controller.FSM;
using Assets.Scripts.Battle.View.Effect;
using Assets.Scripts.Battle.View.ActorPackage;
using Assets.Scripts.Battle.Model;
using Assets.Scripts.CoBattle.Model;
namespace Assets.Scripts.CoBattle.Controller.Net
{
    public class ActorSync : NetSync
    {
        Actor actor;

        ActorMove actorMove;

        Vector3 touchPoint;

        string cmdPosition = "P";
        string cmdDirection = "Dir";
        string cmdTime = "Ti";
        string cmdState = "S";
        /// <summary>
        /// Every command here carries its payload under this one key; the command kind travels
        /// separately as its Command value.
        /// </summary>
        string cmdParamer = "P";
        Vector3 oldPos = Vector3.zero;
        /// <summary>
        /// The last state id sent. Starting at -1 makes the first Update send the actor's current
        /// state, as long as no state id is -1.
        /// </summary>
        private int sendStateId = -1;

        private HpSync hpSync;

        /// <summary>
        /// A scratch weapon, added in Start, that RpcSetHitTarget re-initialises from each received
        /// hit before applying it.
        /// </summary>
        private Weapon tempWeapon;

        public ActorSync()
        {
            cmdTarget = 0;
            hpSync = new HpSync();
        }

        void Start()
        {
            SyncActionController.instance.addNotify(new System.EventHandler(OnNotification));
            tempWeapon = gameObject.AddComponent<Weapon>();
            actor = GetComponent<Actor>();
            hpSync.SetActor(actor);
            actorMove = actor.GetActorMove();
            // Four event sources feed OnNotification, which tells them apart only by sender type.
            actor.addNotify(new System.EventHandler(OnNotification));
            actor.model.addNotify(new System.EventHandler(OnNotification));
            actor.GetActorView().addNotify(new System.EventHandler(OnNotification));
            actor.GetActorMove().addNotify(new System.EventHandler(OnNotification));
            // The MoveSync copies partyIndex here in Start, so partyIndex must be set before Start
            // runs. Movement then travels on its own ActorMove target rather than through this
            // component.
            MoveSync moveSync = gameObject.AddComponent<MoveSync>();
            moveSync.partyIndex = partyIndex;
            moveSync.cmdTarget = (int)Target.ActorMove;
            if (actor is Hero)
            {
                ActorThrowSync actorThrowSync = gameObject.AddComponent<ActorThrowSync>();
                actorThrowSync.partyIndex = partyIndex;
            }
            oldPos = transform.position;
        }

        void Update()
        {
            // Sends once per state change, not every frame. The id is recorded even when
            // CmdSetState returns early on a remote copy, so that copy does not retry every frame.
            if(actor.fsm.currentState.stateID!= sendStateId )
            {
                CmdSetState(actor.fsm.currentState.stateID);
                sendStateId = actor.fsm.currentState.stateID;
            }
        }

        /// <summary>
        /// Values are sent as the command number and matched back in RunRpc, so both ends need the
        /// same order. PlayAni is 0 and SetState is 7, and inserting a member shifts every later
        /// one.
        /// </summary>
        private enum Command
        {
            PlayAni,
            SetAttackTarget,
            SetHitTarget,
            SetHp,
            SetReLive,
            AddBuff,
            RemoveBuff,
            SetState
        }

        public void CmdPlayAni(string name)
        {
            if (!IsLocal())
            {
                return;
            }
            // Every Cmd here clears the shared table and sends it straight away, so no key carries
            // over from one command to the next.
            table.Clear();
            table.Add(cmdParamer, name);
            SendCommand(table, cmdTarget, (int)Command.PlayAni);
        }
        public void CmdSetAttackTarget(int id)
        {
            if (!IsLocal())
            {
                return;
            }
            table.Clear();
            table.Add(cmdParamer, id);
            SendCommand(table, cmdTarget, (int)Command.SetAttackTarget);
        }

        /// <summary>
        /// Sends the target's party index as a one-element array and lets the weapon add its own
        /// fields to the same table. RpcSetHitTarget rebuilds the weapon from that table on the
        /// other side.
        /// </summary>
        public void CmdSetHitTarget(int index, Weapon weapon)
        {
            if (!IsLocal())
            {
                return;
            }
            Actor target = CoBattleActorManager.Instance.GetActorByPartyIndex(index);
            table.Clear();
            table.Add(cmdParamer, new int[] { index });
            weapon.SetJsonTable(table);
            SendCommand(table, cmdTarget, (int)Command.SetHitTarget);
        }

        public void CmdSetReLive()
        {
            if (!IsLocal())
            {
                return;
            }
            table.Clear();
            SendCommand(table, cmdTarget, (int)Command.SetReLive);
        }

        public void CmdSetHp(int hp)
        {
            if (!IsLocal())
            {
                return;
            }
            table.Clear();
            table.Add(cmdParamer, hp);
            SendCommand(table, cmdTarget, (int)Command.SetHp);
        }

        public void CmdAddBuff(int buffId, int activeActorId)
        {
            if(!IsLocal())
            {
                return;
            }
            table.Clear();
            table.Add(cmdParamer, new int[] { buffId, activeActorId });
            SendCommand(table, cmdTarget, (int)Command.AddBuff);
        }

        public void CmdRemoveBuff(int buffId)
        {
            if (!IsLocal())
            {
                return;
            }
            table.Clear();
            table.Add(cmdParamer, buffId);
            SendCommand(table, cmdTarget, (int)Command.RemoveBuff);
        }

        public void CmdSetState(int state)
        {
            if (!IsLocal())
            {
                return;
            }
            table.Clear();
            table.Add(cmdParamer, state);
            // Recording the id here keeps Update from sending the same state again on the next
            // frame.
            sendStateId = state;
            SendCommand(table, cmdTarget, (int)Command.SetState);
        }

        /*********************************************/
        public void RpcPlayAni(Hashtable json)
        {
            int command = Convert.ToInt32(json[cmdState]);
            string name = json[cmdParamer] as string;
            actor.GetActorView().AnimatorPlay(name);
        }
        public void RpcSetAttackTarget(Hashtable json)
        {
            int id = Convert.ToInt32(json[cmdParamer]);
            actor.SetAttackTarget(id);
        }

        public void RpcSetReLive()
        {
            // Revival is handed to the CoBattleController instance rather than applied here; a
            // non-Hero actor becomes null through the as cast.
            CoBattleController.GetInstance().ReLive(actor as Hero);
        }
        public void RpcSetHp(Hashtable json)
        {
            int hp = Convert.ToInt32(json[cmdParamer]);
            actor.model.SetHp(hp, true);
        }
        public void RpcSetHitTarget(Hashtable json)
        {
            // The hit payload must be an array whose first item is the target's party index. A
            // missing or empty payload, or an index with no actor, drops the hit.
            ArrayList target = json[cmdParamer] as ArrayList;
            if (target == null || target.Count < 1)
            {
                return;
            }
            int id = Convert.ToInt32(target[0]);
            Actor targetActor = CoBattleActorManager.Instance.GetActorByPartyIndex(id);
            if (targetActor != null)
            {
                // The one scratch weapon is re-initialised from this actor and the received table
                // for every hit before DoHurt uses it.
                tempWeapon.Init(actor, json);
                targetActor.DoHurt(tempWeapon);
            }
        }
        public void RpcAddBuff(Hashtable json)
        {
            // Needs at least two items, the buff id and then the id of the actor that applied it,
            // matching CmdAddBuff; shorter payloads are ignored.
            ArrayList paramer = json[cmdParamer] as ArrayList;
            if (paramer == null || paramer.Count < 2)
            {
                return;
            }
            int buffId = Convert.ToInt32(paramer[0]);
            int actorId = Convert.ToInt32(paramer[1]);
            Buff buff = BuffManager.CreateBuff(buffId, actorId, actor);
            actor.model.AddBuff(buff);
        }
        public void RpcRemoveBuff(Hashtable json)
        {
            int buffId = Convert.ToInt32(json[cmdParamer]);
            actor.model.RemoveBuff(buffId);
        }

        public void RpcSetState(Hashtable json)
        {
            int state = Convert.ToInt32(json[cmdParamer]);
            actor.SetState(state);
        }

        /**********Notify********************/
        public override void OnNotification(System.Object sender, System.EventArgs e)
        {
            string action = e.ToString();
            // Routes by sender type. Actor events cover attack targets, hits and revival,
            // ActorModel events cover hp and buffs, and ActorView events cover animation. Each
            // reads its values from model[1] onward.
            if (sender is Actor)
            {
                if (action == NormalEventArgs.Action.SetAtkTarget.ToString())
                {
                    CmdSetAttackTarget(Convert.ToInt32(((NormalEventArgs)e).model[1]));
                }
                else if (action == NormalEventArgs.Action.SetHitTarget.ToString())
                {
                    // SetHitTarget events must carry the target Actor at model[1] and the Weapon
                    // at model[2].
                    Actor target = (Actor)((NormalEventArgs)e).model[1];
                    Weapon w = (Weapon)((NormalEventArgs)e).model[2];

                    CmdSetHitTarget(target.model.id, w);
                }
                else if (action == NormalEventArgs.Action.SetReLive.ToString())
                {
                    CmdSetReLive();
                }
            }
            else if (sender is ActorModel)
            {
                ActorModel actorMode = (ActorModel)sender;
                if (action == MvEventArgs.Action.HpCahnge.ToString())
                {
                    // An hp change is sent only when the event's model[1] flag is true; otherwise
                    // it stays local.
                    bool isSend = (bool)((MvEventArgs)e).model[1];
                    if (isSend)
                    {
                        CmdSetHp((int)actorMode.GetHP());
                    }                   
                }else if (action == MvEventArgs.Action.AddBuff.ToString())
                {
                    object[] message = ((MvEventArgs)e).model;
                    CmdAddBuff(Convert.ToInt32(message[1]), Convert.ToInt32(message[2]));
                }
                else if (action == MvEventArgs.Action.RemoveBuff.ToString())
                {
                    object[] message = ((MvEventArgs)e).model;
                    CmdRemoveBuff(Convert.ToInt32(message[1]));
                }
            }
            else if (sender is ActorView)
            {
                if (action == NormalEventArgs.Action.PlayAnimation.ToString())
                {
                    object[] message = ((NormalEventArgs)e).model;
                    CmdPlayAni((string)message[1]);
                }
            }

            else
            {
                // Senders of any other type go to NetSync's own handler.
                base.OnNotification(sender, e);
            }
        }

        /*********************************************/
        public override void RunRpc(int command, Hashtable json)
        {
            // Dispatches a received command number to its Rpc method; a number outside Command
            // does nothing.
            if (command == (int)Command.PlayAni)
            {
                RpcPlayAni(json);
            }
            else if (command == (int)Command.SetAttackTarget)
            {
                RpcSetAttackTarget(json);
            }
            else if (command == (int)Command.SetHitTarget)
            {
                RpcSetHitTarget(json);
            }
            else if (command == (int)Command.SetReLive)
            {
                RpcSetReLive();
            }
            else if (command == (int)Command.SetHp)
            {
                RpcSetHp(json);
            }
            else if (command == (int)Command.AddBuff)
            {
                RpcAddBuff(json);
            }
            else if (command == (int)Command.RemoveBuff)
            {
                RpcRemoveBuff(json);
            }
            else if (command == (int)Command.SetState)
            {
                RpcSetState(json);
            }
        }
    }
}
