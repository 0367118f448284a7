// Stand-in for FingerGestures: a drag.
public class DragGesture : GestureEvent
{
}
