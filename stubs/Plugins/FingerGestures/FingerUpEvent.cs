// Stand-in for FingerGestures: the event raised when a finger goes up.
public class FingerUpEvent : FingerEvent
{
}
