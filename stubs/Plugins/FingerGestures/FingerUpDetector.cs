// Stand-in for FingerGestures: FingerUpDetector, which raises OnFingerUp.
public class FingerUpDetector : FingerEventDetector<FingerUpEvent>
{
	public event System.Action<FingerUpEvent> OnFingerUp;

	protected override string MessageName { get { return "OnFingerUp"; } }

	public void Raise(FingerUpEvent e)
	{
		if (Send(e) && OnFingerUp != null)
			OnFingerUp(e);
	}
}
