// Stand-in for FingerGestures: a recognized tap.
public class TapGesture : GestureEvent
{
}
