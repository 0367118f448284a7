// Stand-in for FingerGestures: LongPressRecognizer, which sends OnLongPress.
public class LongPressRecognizer : GestureRecognizer<LongPressGesture>
{
	protected override string EventMessageName { get { return "OnLongPress"; } }
}
