// Stand-in for FingerGestures: a recognized swipe.
public class SwipeGesture : GestureEvent
{
}
