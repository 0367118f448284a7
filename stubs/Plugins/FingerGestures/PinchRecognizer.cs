// Stand-in for FingerGestures: PinchRecognizer, which sends OnPinch.
public class PinchRecognizer : GestureRecognizer<PinchGesture>
{
	protected override string EventMessageName { get { return "OnPinch"; } }
}
