// Stand-in for FingerGestures: TapRecognizer, which sends OnTap; RequiredTaps tells single from double taps.
public class TapRecognizer : GestureRecognizer<TapGesture>
{
	public int RequiredTaps = 1;

	protected override string EventMessageName { get { return "OnTap"; } }
}
