/*
 * Confirmation panel: OK sends a ConfirmAlive event through this component's notify and Cancel
 * only hides the panel. Start wires both buttons and subscribes BattleController to this
 * component's notifications. OnDestroy unhooks only the button handlers.
 */
using Assets.Scripts.Battle.Controller;
using Assets.Scripts.Battle.Event;

namespace Assets.Scripts.CoBattle.View
{
	public class ExitUIView : Battle.BaseComponet
	{
		public UIButton buttonOk;
		public UIButton buttonCancel;
		public UnityEngine.GameObject panel;
	
		public void Start()
		{
			EventDelegate.Add(this.buttonOk.onClick, new EventDelegate.Callback(this.OnClickOk));
			EventDelegate.Add(this.buttonCancel.onClick, new EventDelegate.Callback(this.OnClickCancel));
			// Registers BattleController as a listener, so the notify in OnClickOk reaches it.
			addNotify(BattleController.instance.OnNotification);

		}
		private void OnDestroy()
		{
			EventDelegate.Remove(this.buttonOk.onClick, new EventDelegate.Callback(this.OnClickOk));
			EventDelegate.Remove(this.buttonCancel.onClick, new EventDelegate.Callback(this.OnClickCancel));
			
		}
		
		public void OnClickOk()
		{
			notify(NormalEventArgs.GetInstance(NormalEventArgs.Action.ConfirmAlive));
		}
		public void OnClickCancel()
		{
			this.panel.SetActive(false);
		}
	}
}
