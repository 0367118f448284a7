// Stand-in for FingerGestures: FingerMotionDetector, which sends OnFingerMove while a finger moves.
public class FingerMotionDetector : FingerEventDetector<FingerMotionEvent>
{
	protected override string MessageName { get { return "OnFingerMove"; } }

	public void Raise(FingerMotionEvent e)
	{
		Send(e);
	}
}
