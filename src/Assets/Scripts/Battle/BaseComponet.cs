/*
 * Base MonoBehaviour for battle components that gives each one its own Observable. Other code
 * subscribes EventHandlers with addNotify and removeNotify, and notify raises an event with this
 * component as the sender. Subclasses override OnNotification to receive events, and Show turns
 * the GameObject on or off.
 */
using Assets.Scripts.Battle;
using Assets.Scripts.Battle.Event;
using System;
using UnityEngine;

namespace Assets.Scripts.Battle
{
	public class BaseComponet : MonoBehaviour
	{
		private Observable observable;
		public BaseComponet()
		{
			this.observable = new Observable();
		}
		public void notify(EventArgs args)
		{
			this.observable.notify(this, args);
		}
		public void addNotify(EventHandler handler)
		{
			// Recreates the Observable if it is missing, so subscribing never dereferences null.
			if (this.observable == null)
			{
				this.observable = new Observable();
			}
			Observable observable = this.observable;
			observable.handler = (EventHandler)Delegate.Combine(observable.handler, handler);
		}
		public void removeNotify(EventHandler handler)
		{
			if (this.observable == null)
			{
				return;
			}
			Observable observable = this.observable;
			observable.handler = (EventHandler)Delegate.Remove(observable.handler, handler);
		}
		public virtual void OnNotification(object sender, EventArgs e)
		{
		}
		public virtual void Show(bool show)
		{
			base.gameObject.SetActive(show);
		}
	}
}
