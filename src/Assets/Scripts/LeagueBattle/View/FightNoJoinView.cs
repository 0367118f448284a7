/*
 * Shows how long remains until the battle's gameOverTime, refreshed by GameTime notifications from
 * the model that carry a GameTimeModel in model[1]. The view only listens and sends nothing.
 */
using Assets.Scripts.LeagueBattle.Controller.FSM;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.Event;
using System;

namespace Assets.Scripts.LeagueBattle.View
{
    public class FightNoJoinView : BaseComponet
    {
        public UILabel labelOpenOver;
        public UIPanel panel;

        public FightNoJoinView()
        {
        }

        private void Start()
        {
            BaseApp.GetModel().addNotify(this.OnNotification);
        }

        public override void Show(bool show)
        {
            panel.gameObject.SetActive(show);
        }

        public override void OnNotification(System.Object sender, System.EventArgs e)
        {
            var notifyName = e.ToString();
            if (notifyName == MVEventArgs.Action.GameTime.ToString())
            {
                var model = ((MVEventArgs)e).model[1] as GameTimeModel;
                // A missing gameOverTime leaves the label unchanged.
                if (model.gameOverTime != null)
                {
                    var time = model.gameOverTime.GetDurationTime();
                    // Day is 1 when under a day remains, so days are left out; otherwise the
                    // remaining days (day number minus one) are shown as well.
                    if (time.Day == 1)
                    {
                        labelOpenOver.text = time.ToString("H:mm:ss");
                    }
                    else
                    {
                        // Example: a Day of 3 shows "2 05:04:03", where the space comes from the
                        // format string.
                        labelOpenOver.text = (time.Day - 1) + time.ToString(" HH:mm:ss");
                    }
                }
            }
        }
    }
}
