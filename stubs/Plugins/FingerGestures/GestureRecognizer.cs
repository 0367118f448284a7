// Stand-in for FingerGestures: the base of the gesture recognizers; Raise sends the gesture as a message to
// EventMessageTarget (this object when unset) and to the selected object.
using UnityEngine;

public abstract class GestureRecognizer<T> : MonoBehaviour where T : GestureEvent
{
	public GameObject EventMessageTarget;

	protected abstract string EventMessageName { get; }

	public void Raise(T gesture)
	{
		if (!FingerGestures.Accepts(0, gesture.Position))
			return;
		GameObject target = EventMessageTarget != null ? EventMessageTarget : gameObject;
		target.SendMessage(EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
		if (gesture.Selection != null && gesture.Selection != target)
			gesture.Selection.SendMessage(EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
	}
}
