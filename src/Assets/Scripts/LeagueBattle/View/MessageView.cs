/*
 * Shows a stack of fight-action messages pushed by the model, drawing labels from a reusable pool.
 * Each FightAction event adds a label at the bottom and slides every visible label into its row.
 * Update fades out the oldest label once deleteTime seconds pass without a new message or removal.
 * It does so at once when more than four labels are visible, and the label goes back into the pool
 * when the fade finishes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.Event;

namespace Assets.Scripts.LeagueBattle.View
{
    public class MessageView : BaseComponet
    {
        public UILabel labelText;
        public UIPanel panel;

        /// <summary>
        /// tempCount labels are created in advance. deleteTime is in seconds, and height is the row
        /// spacing in panel units.
        /// </summary>
        private int tempCount = 20;
        private long deleteTime = 3;

        protected int height = 30;

        private List<UILabel> tempLabelList;

        protected List<UILabel> useLabelList;//当前显示的tips
        /// <summary>
        /// Reset by every new message and every removal, so the wait counts from whichever came
        /// last.
        /// </summary>
        private float tempDeleteTime;//计时器

        public MessageView()
        {
            this.tempLabelList = new List<UILabel>();
            this.useLabelList = new List<UILabel>();
        }

        void Start()
        {
            for (int i = 0; i < tempCount; i++)
            {
                GameObject go = CreateUtils.CreateByPrefab(labelText.gameObject, panel.transform, true);
                go.transform.localPosition = new Vector3(0, -height, 0);
                go.SetActive(false);
                this.tempLabelList.Add(go.GetComponent<UILabel>());
            }
            BaseApp.GetModel().addNotify(OnNotification);
        }

        public void AddMessage(string message)
        {
            tempDeleteTime = 0;
            UILabel label = GetNoActiveLabel();
            label.text = message;
            label.gameObject.SetActive(true);
            this.useLabelList.Add(label);
            for (int i = 0; i < this.useLabelList.Count; i++)
            {
                // With three visible labels and a height of 30, index 0 moves to y=60, index 1 to
                // y=30, and the newest to y=0.
                Vector3 pos = new Vector3(0, (useLabelList.Count - i - 1) * height, 0);
                useLabelList[i].alpha = 1;
                TweenPosition tp = TweenPosition.Begin(this.useLabelList[i].gameObject, 0.4f, pos);
            }
        }

        private UILabel GetNoActiveLabel()
        {
            foreach (UILabel label in tempLabelList)
            {
                // A label counts as free when it is inactive in the hierarchy. When none is free,
                // a new one is cloned from labelText and added, so the pool grows with demand.
                if (!label.gameObject.activeInHierarchy)
                {
                    return label;
                }
            }
            GameObject go = CreateUtils.CreateByPrefab(labelText.gameObject, panel.transform, true);
            go.SetActive(false);
            this.tempLabelList.Add(go.GetComponent<UILabel>());
            return go.GetComponent<UILabel>();
        }
        
        public void Update()
        {
            tempDeleteTime += Time.deltaTime;
            // For example, if a sixth label appears while five are visible, one is removed on each
            // following frame until at most four remain, whatever the timer says.
            if ((this.useLabelList.Count > 0&&tempDeleteTime > deleteTime) || this.useLabelList.Count > 4)
            {
                tempDeleteTime = 0;
                UILabel label = this.useLabelList[0];
                TweenAlpha.Begin(label.gameObject, 0.4f, 0).onFinished.Add(new EventDelegate(() =>
                {
                    label.transform.localPosition = new Vector3(0, -height, 0);
                    label.gameObject.SetActive(false);
                    this.tempLabelList.Add(label);
                }));
               
                // The label leaves the visible list immediately, so the next frames see the new
                // count. It becomes inactive and returns to the pool only when the 0.4 s fade
                // ends.
                this.useLabelList.Remove(label);
            }
        }

        public override void OnNotification(object sender, EventArgs e)
        {
            if (sender is LeagueBattleModel)
            {
                LeagueBattleModel lbm = (LeagueBattleModel)sender;
                string eventType = e.ToString();
                if (eventType == MVEventArgs.Action.FightAction.ToString())
                {
                    // The payload in slot 1 is cast directly to EventActionData, and its text
                    // becomes the message.
                    EventActionData data = (EventActionData)((MVEventArgs)e).model[1];
                    AddMessage(data.GetFightActionString());
                }
            }
        }
    }
}
