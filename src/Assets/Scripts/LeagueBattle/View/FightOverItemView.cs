/*
 * One result panel of the fight-over screen, showing a countdown and rank and result buttons.
 * GameTime notifications from LeagueBattleModel pass the remaining waitJoinTime into UpdateView.
 * The buttons send Rank or Result to the controller. SetRankShow lets the parent screen hide the
 * rank button.
 */
using Assets.Scripts.LeagueBattle.Controller.FSM;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.Event;

namespace Assets.Scripts.LeagueBattle.View
{
    public class FightOverItemView : BaseComponet
    {
        public UIButton buttonRank;
        public UIButton buttonResult;
        public UILabel labelTime;
    
		public FightOverItemView() : base()
		{
		}
		
		private void Start()
		{
            buttonRank.onClick.Add(new EventDelegate(ButtonSort_OnClick));
            buttonResult.onClick.Add(new EventDelegate(ButtonResult_OnClick));
            this.addNotify(BaseApp.GetControl().OnNotification);
            BaseApp.GetModel().addNotify(this.OnNotification);
		}

        public void SetRankShow(bool show)
        {
            buttonRank.gameObject.SetActive(show);
        }

        public void UpdateView(System.DateTime dt)
        {
            // Day counts from 1 in this duration, so a Day of 1 or less means under a day and
            // shows no day part. A Day of 2 shows "1 HH:mm:ss".
            if (dt.Day <= 1)
            {
                labelTime.text = dt.ToString("H:mm:ss");
            }
            else
            {
                labelTime.text = (dt.Day - 1) + " " + dt.ToString("HH:mm:ss");
            }
        }
        public override void OnNotification(System.Object sender, System.EventArgs e)
		{
            // This is an exact type check, so notifications from subclasses of LeagueBattleModel
            // are ignored.
            if (sender.GetType() == typeof(Model.LeagueBattleModel))
            {
                var notifyName = e.ToString();
                if (notifyName == MVEventArgs.Action.GameTime.ToString())
                {
                    var time = (GameTimeModel)((MVEventArgs)e).model[1];
                    UpdateView(time.waitJoinTime.GetDurationTime());
                }
            }
		}

        #region Button

        private void ButtonSort_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Rank));
        }

        private void ButtonResult_OnClick()
        {
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.Result));
        }

        #endregion
    }
}
