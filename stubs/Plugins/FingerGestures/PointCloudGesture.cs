// Stand-in for FingerGestures: a shape drawn with a finger and recognized by PointCloudRegognizer.
public class PointCloudGesture : GestureEvent
{
}
