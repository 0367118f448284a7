// Stand-in for FingerGestures: a recognized long press.
public class LongPressGesture : GestureEvent
{
}
