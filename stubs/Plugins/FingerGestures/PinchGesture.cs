// Stand-in for FingerGestures: a pinch; Delta is the change of the gap between the two fingers since the last update.
public class PinchGesture : GestureEvent
{
	public ContinuousGesturePhase Phase;
	public float Delta;
}
