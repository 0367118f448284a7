// Stand-in for FingerGestures: the phase of a continuous gesture (pinch, drag).
public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended
}
