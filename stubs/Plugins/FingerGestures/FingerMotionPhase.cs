// Stand-in for FingerGestures: the phase of a finger motion event.
public enum FingerMotionPhase
{
	None,
	Started,
	Updated,
	Ended
}
