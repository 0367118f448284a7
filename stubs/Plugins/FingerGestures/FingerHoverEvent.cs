// Stand-in for FingerGestures: the event raised when a finger enters or leaves an object.
public class FingerHoverEvent : FingerEvent
{
	public FingerHoverPhase Phase;
}
