// Stand-in for FingerGestures: FingerDownDetector, which raises OnFingerDown.
public class FingerDownDetector : FingerEventDetector<FingerDownEvent>
{
	public event System.Action<FingerDownEvent> OnFingerDown;

	protected override string MessageName { get { return "OnFingerDown"; } }

	public void Raise(FingerDownEvent e)
	{
		if (Send(e) && OnFingerDown != null)
			OnFingerDown(e);
	}
}
