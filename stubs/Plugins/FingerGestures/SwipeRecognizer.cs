// Stand-in for FingerGestures: SwipeRecognizer, which sends OnSwipe.
public class SwipeRecognizer : GestureRecognizer<SwipeGesture>
{
	protected override string EventMessageName { get { return "OnSwipe"; } }
}
