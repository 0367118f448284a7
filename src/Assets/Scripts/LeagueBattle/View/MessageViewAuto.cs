/*
 * Cycles through the tip texts from GameTextManager.GetTipMessage, showing one at a time in a
 * label that rises from below the panel, pauses and fades. The first Update loads the list and
 * shows entry 0. Move sets next when a label has faded out, and the following Update shows the
 * next entry, so only one message is in motion at a time. index wraps with a modulo, so the list
 * repeats without end.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.LeagueBattle.Model;
using System.Collections;

namespace Assets.Scripts.LeagueBattle.View
{
    public class MessageViewAuto : BaseComponet
    {
        private int index;
        private string[] messageList;
        public UILabel labelText;
        public UIPanel panel;

        private int tempCount = 20;
        private long deleteTime = 3;

        protected int height = 46;

        private List<UILabel> tempLabelList;
        private float tempDeleteTime;//计时器
        /// <summary>
        /// Set by Move after a message has faded, and cleared by Update once the next message has
        /// started.
        /// </summary>
        private bool next;
        public MessageViewAuto()
        {
            this.tempLabelList = new List<UILabel>();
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

        void Update()
        {
            if (messageList == null)
            {
                messageList = GameTextManager.GetTipMessage();
                AddMessage(messageList[index]);
            }
            if (next)
            {
                AddMessage(messageList[index]);
                next = false; 
            }
        }

        public void AddMessage(string message)
        {
            tempDeleteTime = 0;
            UILabel label = GetNoActiveLabel();
            label.text = message;
            label.gameObject.SetActive(true);
            // Every message starts one row below the panel at full opacity, no matter where its
            // pooled label last stopped.
            label.transform.localPosition = new Vector3(0, -height, 0);
            label.alpha = 1;
            StartCoroutine(Move(label)); 
            // The modulo needs a non-empty list. With three texts, the shown order is 0, 1, 2, 0,
            // and so on.
            index = (index + 1) % messageList.Length;
        }

        private UILabel GetNoActiveLabel()
        {
            foreach (UILabel label in tempLabelList)
            {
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

        IEnumerator Move(UILabel label)
        {
            Vector3 startPos = label.gameObject.transform.localPosition;
            Vector3 endPos = new Vector3(0, height, 0);
            // Each frame closes part of the gap toward y=height at a rate of twice deltaTime, and
            // the loop stops within 2 units of the target. The label then holds for 0.4 s.
            while (Vector3.Distance(label.gameObject.transform.localPosition, endPos) > 2)
            {
                label.gameObject.transform.localPosition = Vector3.Lerp(label.gameObject.transform.localPosition, endPos, Time.deltaTime * 2);
                yield return null;
            }
            yield return new WaitForSeconds(0.4f);
            // Alpha drops by 2 per second, so the fade takes about half a second. The loop exits
            // once alpha falls below zero.
            while (label.alpha >= 0)
            {
                label.alpha -= Time.deltaTime * 2;
                yield return null;
            }
            label.gameObject.SetActive(false);
            next = true;
        }
    }
}
