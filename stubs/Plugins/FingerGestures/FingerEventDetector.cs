// Stand-in for FingerGestures: the base of the finger event detectors; Raise sends the event as a message to
// MessageTarget (this object when unset) and to the selected object.
using UnityEngine;

public abstract class FingerEventDetector<T> : MonoBehaviour where T : FingerEvent
{
	public GameObject MessageTarget;

	protected abstract string MessageName { get; }

	protected bool Send(T e)
	{
		int index = e.Finger != null ? e.Finger.Index : 0;
		if (!FingerGestures.Accepts(index, e.Position))
			return false;
		GameObject target = MessageTarget != null ? MessageTarget : gameObject;
		target.SendMessage(MessageName, e, SendMessageOptions.DontRequireReceiver);
		if (e.Selection != null && e.Selection != target)
			e.Selection.SendMessage(MessageName, e, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
