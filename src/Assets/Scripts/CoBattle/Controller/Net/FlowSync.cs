/*
 * Carries battle-flow messages on the Flow target. WaitToStartState resends CmdGameReady about
 * once a second. Each receiving copy's RpcGameReady marks the sent party index ready in
 * CoBattleModel, whose IsAllReady ends the wait.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.CoBattle.Model;

namespace Assets.Scripts.CoBattle.Controller.Net
{
    public class FlowSync : NetSync
    {
        /// <summary>
        /// Values travel as command numbers, GameReady 0 through Victory 4, so the order must match
        /// on both ends.
        /// </summary>
        public enum Command { GameReady, Disconnect, GameStart, GameOver, Victory }

        string cmdIndex = "r";

        public FlowSync()
        {
            cmdTarget = (int)Target.Flow;
        }

        void Start()
        {
            SyncActionController.instance.addNotify(new System.EventHandler(OnNotification));
        }


        /// <summary>
        /// Unlike ActorSync's commands there is no IsLocal check, so any caller broadcasts. The
        /// index sent is CoBattleModel's partyIndex, not this component's.
        /// </summary>
        public void CmdGameReady()
        {
            table.Clear();
            table.Add(cmdIndex, CoBattleModel.instance.partyIndex);
            SendCommand(table, cmdTarget, (int)Command.GameReady);
        }

        public void CmdGameStart()
        {
            // Clears the table first, so no keys left from the last command go along.
            table.Clear();
            SendCommand(table, cmdTarget, (int)Command.GameStart);
        }

        public void CmdGameOver()
        {
            table.Clear();
            SendCommand(table, cmdTarget, (int)Command.GameOver);
        }

        public void CmdVictory()
        {
            table.Clear();
            SendCommand(table, cmdTarget, (int)Command.Victory);
        }

        public void RpcGameReady(Hashtable json)
        {
            // The index comes from the sender's CoBattleModel partyIndex under key r.
            int index = System.Convert.ToInt32(json[cmdIndex]);
            CoBattleModel.instance.SetReadyIndex(index);
        }

        public void RpcGameStart(Hashtable json)
        {

        }

        public void RpcGameOver(Hashtable json)
        {

        }

        public void RpcVictory(Hashtable json)
        {

        }

        public override void OnNotification(System.Object sender, System.EventArgs e)
        {
            base.OnNotification(sender, e);
        }

        public override void RunRpc(int command, Hashtable json)
        {
            // Dispatches by command number; numbers outside Command are ignored.
            if (command == (int)Command.GameReady)
            {
                RpcGameReady(json);
            }
            else if (command == (int)Command.GameStart)
            {
                RpcGameStart(json);
            }
            else if (command == (int)Command.GameOver)
            {
                RpcGameOver(json);
            }
            else if (command == (int)Command.Victory)
            {
                RpcVictory(json);
            }
        }
    }
}
