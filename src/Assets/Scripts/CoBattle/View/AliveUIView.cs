/*
 * A revive prompt for the co-op battle. The revive button opens a confirmation panel and hides
 * itself. Cancel or Close hides the panel and brings the button back. OK hides the panel and sends
 * a ConfirmAlive notification up to the battle controller. Start registers the button handlers and
 * OnDestroy removes the same delegates.
 */
namespace Assets.Scripts.CoBattle.View
{
    using UnityEngine;
    using Packet;
    using System;
    using System.Collections.Generic;
    using Battle.Controller;
    using Battle;
    using Battle.Event;

    public class AliveUIView : BaseComponet
    {
        public UIButton buttonOk;
        public UIButton buttonCancel;
        public UIButton buttonClose;
        public UILabel labelCount;
        public UILabel labelCost;
        public UIButton buttonAlive;
        public GameObject panel;

        public void Start()
        {
            EventDelegate.Add(buttonOk.onClick, OnClickOk);
            EventDelegate.Add(buttonCancel.onClick, OnClickCancel);
            EventDelegate.Add(buttonClose.onClick, OnClickCancel);
            EventDelegate.Add(buttonAlive.onClick, OnClickAlive);
            // Notifications from this view go to the battle controller, which CoBattleView adds after this Start.
            addNotify((sender, e) => BattleController.instance.OnNotification(sender, e));
        }


        void OnDestroy()
        {
            // These are the same handlers Start added, so a destroyed view's buttons stop calling
            // into it.
            EventDelegate.Remove(buttonOk.onClick, OnClickOk);
            EventDelegate.Remove(buttonCancel.onClick, OnClickCancel);
            EventDelegate.Remove(buttonClose.onClick, OnClickCancel);
            EventDelegate.Remove(buttonAlive.onClick, OnClickAlive);
        }


        public void OnClickAlive()
        {
            panel.SetActive(true);
            buttonAlive.gameObject.SetActive(false);
        }


        public void OnClickOk()
        {
            panel.SetActive(false);
            // The panel closes but the revive button stays hidden; only Cancel, Close or
            // SetAliveButton shows it again.
            notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.ConfirmAlive));
        }


        public void OnClickCancel()
        {
            panel.SetActive(false);
            buttonAlive.gameObject.SetActive(true);
        }


        public void SetAliveButton(bool show)
        {
            buttonAlive.gameObject.SetActive(show);
            // The button and the panel are always set opposite, so SetAliveButton(false) opens the
            // panel directly.
            panel.gameObject.SetActive(!show);
        }
    }
}
