/*
 * Shows or hides one friend-ultimate tutorial tip by index and attaches the action it runs when
 * finished; an index of -1 or an empty slot means no tip.
 */
using System;
using Assets.Scripts.Battle.Controller.ActorPackage;
using Assets.Scripts.Battle.Event;
using UnityEngine;
using Assets.Scripts.Battle.Controller;

namespace Assets.Scripts.Battle.View.BattleUI
{
    public class TipUIView : BaseComponet
    {
        [Tooltip("好友必殺教學")]
        public FriendTip[] FriendTip;

        /// <summary>
        /// Only -1 is checked, so any other tipIndex must lie within FriendTip. The action is
        /// replaced on every call, including with null when hiding.
        /// </summary>
        public void ShowFriendTipActive(int tipIndex,bool show,System.Action action=null)
        {
            if (tipIndex == -1)
            {
                return;
            }
            if (FriendTip[tipIndex] == null)
            {
                return;
            }
            FriendTip[tipIndex].gameObject.SetActive(show);
            FriendTip[tipIndex].action = action;
        }
    }
}
