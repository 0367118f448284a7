// Stand-in for FingerGestures: the phase of a finger hover event.
public enum FingerHoverPhase
{
	None,
	Enter,
	Exit
}
