/*
 * Shows a list of fight actions in a grid, newest first, using reusable item views. Start
 * subscribes OnNotification to the model and sends this view's own notifications to the
 * controller. A FightAction notification carries the action list in model[1], and UpdateView turns
 * that list into item rows. Item views are created only when more are needed, and surplus views
 * are hidden rather than destroyed, so the pool only grows. The close button sends ActionClose to
 * the controller.
 */
using System.Collections.Generic;
using System;
using Assets.Scripts.LeagueBattle.Model;
using Assets.Scripts.LeagueBattle.Event;

namespace Assets.Scripts.LeagueBattle.View
{
    public class FightActionView : BaseComponet
    {
        public UIGrid gridView;
        public UIButton buttonClose;
        public UnityEngine.GameObject gbActionItem;
        public UIPanel panel;
    
		/// <summary>
		/// Pool of item views whose indices line up with the reversed action list; entries are
		/// never removed, only hidden.
		/// </summary>
		private List<FightActionItemView> listAction;
	
		public FightActionView() : base()
		{
            listAction = new List<FightActionItemView>();
		}
		
		private void Start()
		{
			// リスナ登録
            BaseApp.GetModel().addNotify(this.OnNotification);
            this.addNotify(BaseApp.GetControl().OnNotification);

            buttonClose.onClick.Add(new EventDelegate(ButtonColose_OnClick));
		}

        public override void Show(bool show)
        {
            panel.gameObject.SetActive(show);
        }

        public void UpdateView(List<EventActionData> actions)
        {
            if (actions == null)
            {
                return;
            }
            // 足りない分は補う
            for (var i = listAction.Count; i < actions.Count; i++)
            {
                // Only the shortfall is created: with 3 pooled views and 5 actions, indices 3 and
                // 4 are instantiated under the grid.
                var go = CreateUtils.CreateByPrefab(gbActionItem, gridView.transform, UnityEngine.Vector3.zero, true);
                listAction.Add(go.GetComponent<FightActionItemView>());
            }
            // 既存を更新
            for (var i = 0; i < listAction.Count; i++)
            {
                if (i < actions.Count)
                {
                    // Row i shows actions[Count-1-i], so the last action goes to the top: with 5
                    // actions, row 0 shows actions[4] and row 4 shows actions[0].
                    listAction[i].UpdateView(actions[actions.Count - 1 - i]);
                    listAction[i].gameObject.SetActive(true);
                }
                else
                {
                    listAction[i].gameObject.SetActive(false);
                }
            }

            // Repositioning after the visibility changes keeps hidden rows from leaving gaps in
            // the grid.
            gridView.Reposition();
        }

		public override void OnNotification(System.Object sender, System.EventArgs e)
		{
			string notifyName = e.ToString();

            if (notifyName == MVEventArgs.Action.FightAction.ToString())
            {
                var action = ((MVEventArgs)e).model[1] as List<EventActionData>;
                UpdateView(action);
            }
		}
		
		#region Button
		
		public void ButtonColose_OnClick()
		{
            notify(OnClickEventArgs.GetInstance(OnClickEventArgs.Action.ActionClose));
        }

        #endregion
    }
}
