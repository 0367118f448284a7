/*
 * Mirrors a hero's throw across the party. Start subscribes to the hero's events. A local
 * ThrowStart or ThrowEnd event is sent on the ActorThrow target, and on other copies RunRpc
 * replays it through the hero's ThrowStart or ThrowEnd.
 */
using Assets.Scripts.Battle.Controller.ActorPackage;
using UnityEngine;
using System.Collections;
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Event;

namespace Assets.Scripts.CoBattle.Controller.Net
{
    public class ActorThrowSync : NetSync
    {
        Hero hero;

        string cmdPosition = "P";

        string cmdLevel = "l";

        public ActorThrowSync()
        {
            cmdTarget = (int)Target.ActorThrow;
        }

        void Start()
        {
            hero = GetComponent<Hero>();
            hero.addNotify(new System.EventHandler(OnNotification));
            SyncActionController.instance.addNotify(new System.EventHandler(OnNotification));
        }


        /// <summary>
        /// Sent as the command number, ThrowStart 0 to ThrowEnd 2, so sender and receiver must keep
        /// the same order.
        /// </summary>
        private enum Command { ThrowStart, Throwing, ThrowEnd }

        public void CmdThrowStart(Vector3 point)
        {
            if (!IsLocal())
            {
                return;
            }
            table.Clear();
            // The point goes as three strings with one decimal, so the receiver gets it rounded to
            // 0.1: (1.26, 0, -3.04) arrives as 1.3, 0.0, -3.0.
            table.Add(cmdPosition, new string[] { point.x.ToString("F1"), point.y.ToString("F1"), point.z.ToString("F1") });
            SendCommand(table, cmdTarget, (int)Command.ThrowStart);
        }

        public void CmdThrowing()
        {

        }

        public void CmdThrowEnd()
        {
            if (!IsLocal())
            {
                return;
            }
            table.Clear();
            // Sends the throw view's tempLevel, which RpcThorwEnd passes to ThrowEnd on the
            // receiving copy.
            table.Add(cmdLevel, hero.GetThrowView().tempLevel);
            SendCommand(table, cmdTarget, (int)Command.ThrowEnd);
        }

        public void RpcThrowStart(Hashtable json)
        {
            ArrayList point = json[cmdPosition] as ArrayList;
            // A missing point, or one with fewer than three parts, drops the throw start.
            if (point == null || point.Count < 3)
            {
                return;
            }
            Vector3 thrPoint = ConverToPoint(point);
            hero.ThrowStart(thrPoint, false);
        }

        public void RpcThrowing()
        {

        }

        public void RpcThorwEnd(Hashtable json)
        {
            int level = System.Convert.ToInt32(json[cmdLevel]);
            hero.ThrowEnd(level);
        }

        public override void OnNotification(System.Object sender, System.EventArgs e)
        {
            string action = e.ToString();
            // Only Hero events become commands; other senders go to NetSync's handler.
            if (sender is Hero)
            {
                if (action == NormalEventArgs.Action.ThrowStart.ToString())
                {
                    Vector3 point = (Vector3)((NormalEventArgs)e).model[1];
                    CmdThrowStart(point);
                }
                else if (action == NormalEventArgs.Action.Throwing.ToString())
                {
                    CmdThrowing();
                }
                else if (action == NormalEventArgs.Action.ThrowEnd.ToString())
                {
                    CmdThrowEnd();
                }
            }
            else
            {
                base.OnNotification(sender, e);
            }
        }

        public override void RunRpc(int command, Hashtable json)
        {
            if (command == (int)Command.ThrowStart)
            {
                RpcThrowStart(json);
            }
            else if (command == (int)Command.Throwing)
            {
                RpcThrowing();
            }
            else if (command == (int)Command.ThrowEnd)
            {
                RpcThorwEnd(json);
            }
        }
    }
}
