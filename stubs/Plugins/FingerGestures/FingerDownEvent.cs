// Stand-in for FingerGestures: the event raised when a finger goes down.
public class FingerDownEvent : FingerEvent
{
}
