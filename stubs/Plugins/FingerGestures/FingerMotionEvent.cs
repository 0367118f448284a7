// Stand-in for FingerGestures: the event raised while a finger moves.
public class FingerMotionEvent : FingerEvent
{
	public FingerMotionPhase Phase;
}
