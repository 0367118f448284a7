// Stand-in for FingerGestures: PointCloudRegognizer (the library's own spelling), which sends OnCustomGesture.
public class PointCloudRegognizer : GestureRecognizer<PointCloudGesture>
{
	protected override string EventMessageName { get { return "OnCustomGesture"; } }
}
