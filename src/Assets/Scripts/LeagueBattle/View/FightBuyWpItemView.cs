/*
 * Displays one WP purchase offer as its wp amount and shop coin price. A click sends BuyWp with
 * the offer's id to the controller. A click does nothing until UpdateView has stored an offer.
 */
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.Event;

namespace Assets.Scripts.LeagueBattle.View
{
    public class FightBuyWpItemView : BaseComponet
    {
        public UILabel moneyValue;
        public UILabel eCoinValue;
        public UIButton buyButton;
    
        private BuyWpData data;

		public FightBuyWpItemView() : base()
		{
		}
		
		private void Start()
		{
            this.addNotify(BaseApp.GetControl().OnNotification);

            buyButton.onClick.Add(new EventDelegate(ButtonBuy_OnClick));
		}

        public void UpdateView(BuyWpData data)
        {
            this.data = data;
            // Appending string.Empty turns the numeric values into label text.
            moneyValue.text = data.wp + string.Empty;
            eCoinValue.text = data.shopCoin + string.Empty;
        }
        
		#region Button
		
		private void ButtonBuy_OnClick()
		{
            if (data == null)
            {
                return;
            }
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.BuyWp, data.id));
        }
        
        #endregion
    }
}
