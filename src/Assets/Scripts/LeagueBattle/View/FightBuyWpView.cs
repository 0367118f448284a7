/*
 * Panel for restoring WP that shows recovery timers, how much WP can still be bought and its coin
 * cost, and wires three recovery ticket items. A WpTime notification from the model delivers a
 * WpModel in model[1], which UpdateView formats. That call also sets currentCanBuyWPAmount, which
 * the buy button depends on. Buying compares the cost with the player's coins and either opens the
 * diamond purchase window or sends BuyWp to the controller. Ticket-use callbacks write the new WP
 * into the model given to SetWpModel, so that setter must run before those callbacks have any
 * effect.
 */
using Assets.Scripts.LeagueBattle.Model;
using System.Collections.Generic;
using System;
using Assets.Scripts.LeagueBattle.Event;

namespace Assets.Scripts.LeagueBattle.View
{
    public class FightBuyWpView : BaseComponet
    {
        public UIPanel panel;
        public UILabel labelRecoverPoint;
        /// <summary>
        /// The label's original text, captured in Start and later used as a format string with the
        /// recover point in slot {0}.
        /// </summary>
        private string recoverPoint;
        public UILabel labelRecoverOneTime;
        public UILabel labelRecoverAll;
        public UIButton buttonClose;
        public UILabel labelRecoverCount;
        public UIButton buttonBuy;
        /// <summary>
        /// WP limit minus current WP from the last UpdateView; it stays 0 until the first update,
        /// so the buy button does nothing before then.
        /// </summary>
        private int currentCanBuyWPAmount = 0;
        public UILabel labelBuyWpCost;
        public UILabel labelBuyWPAmount;
        public List<UISaveData> listUseWpObjects;
        public List<UseItemUI> listUseItemUIs;

        
        WpModel wpModel;

		public FightBuyWpView() : base()
		{
		}
		
		private void Start()
		{
            recoverPoint = labelRecoverPoint.text;
            this.addNotify(BaseApp.GetControl().OnNotification);
            BaseApp.GetModel().addNotify(this.OnNotification);

            buttonClose.onClick.Add(new EventDelegate(ButtonColose_OnClick));
            EventDelegate.Set(buttonBuy.onClick, new EventDelegate.Callback(ButtonBuy_OnClick));

            // Receives the new WP amount after a ticket is used; the call is ignored while no
            // model has been set.
            var buyWpCallback = new Action<int>(newWPAmount =>
            {
                if (wpModel != null)
                {
                    wpModel.SetActionPoint(newWPAmount);
                }
            });

            var service = TeldatiaModuleManager.dataModule.bagService;
            // Small, medium and big ticket ids in that order. Index i also selects
            // listUseWpObjects[i] and listUseItemUIs[i], so both lists need at least three
            // entries.
            long[] itemids = new long[] {
                ParameterData.Find(ParameterEnum.TICKET_ID_WP_RECOVER_SMALL),
                ParameterData.Find(ParameterEnum.TICKET_ID_WP_RECOVER_MEDIUN),
                ParameterData.Find(ParameterEnum.TICKET_ID_WP_RECOVER_BIG)
            };
            
            for (int i = 0; i < itemids.Length; i++)
            {
                var package = service.FindByItemId(itemids[i]);
                var itemAmount = new Packet.ItemAmount()
                {
                    itemId = itemids[i],
                    amount = package.amount
                };
                listUseWpObjects[i].SetData(itemAmount);
                listUseItemUIs[i].SetAdditionalPacketResponse(buyWpCallback);
            }
		}

        public override void Show(bool show)
        {
            panel.gameObject.SetActive(show);
        }

        public void SetWpModel(WpModel model)
        {
            wpModel = model;
        }

        public void UpdateView(WpModel model)
        {
            labelRecoverPoint.text = string.Format(recoverPoint,model.recoverPoint);
            var time = model.GetWpOneDurationTime();
            labelRecoverOneTime.text = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
            time = model.GetWpAllDurationTime();
            labelRecoverAll.text = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
            // Example: a limit of 10 and actionPoint 7 give 3 buyable WP, and a per-point cost of
            // 5 gives a cost of 15. Above the limit the amount goes negative, and both labels show
            // 0.
            currentCanBuyWPAmount = System.Convert.ToInt32(ParameterData.Find(ParameterEnum.TERRITORYWAR_WP_LIMIT)) - model.actionPoint;
            var cost = System.Convert.ToInt32(ParameterData.Find(ParameterEnum.TERRITORYWAR_WP_RECOVER_COST)) * currentCanBuyWPAmount;
            labelBuyWPAmount.text = currentCanBuyWPAmount <= 0 ? "0" : currentCanBuyWPAmount.ToString();
            labelBuyWpCost.text = cost <= 0 ? "0" : cost.ToString();
        }

        public void UpdateView(BuyWpData[] list)
        {
            if (list == null)
            {
                return;
            }
        }

        #region Button

        private void ButtonColose_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Close));
        }

        private void ButtonBuy_OnClick()
        {
            if (currentCanBuyWPAmount <= 0)
            {
                return;
            }
            // Recomputed from the stored amount at click time, so it matches the cost shown on the
            // label.
            int cost = System.Convert.ToInt32(ParameterData.Find(ParameterEnum.TERRITORYWAR_WP_RECOVER_COST)) * currentCanBuyWPAmount;
            if (cost > OutSideData.GetCoin()) //自分のを超えてる場合
            {
                BuyDiamondWindow.OpenByResources(cost);
            }
            else
            {
                notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.BuyWp));
            }
        }
        #endregion

        public override void OnNotification(System.Object sender, System.EventArgs e)
        {
            var notifyName = e.ToString();
            if (notifyName == MVEventArgs.Action.WpTime.ToString())
            {
                var model = ((MVEventArgs)e).model[1] as WpModel;
                UpdateView(model);
            }
		}
    }
}
