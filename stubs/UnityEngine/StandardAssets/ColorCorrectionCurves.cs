// Stands in for the Unity engine's standard assets: the ColorCorrectionCurves image effect of a camera (nothing is
// drawn here, so it has no effect).
namespace UnityStandardAssets.ImageEffects
{
	public class ColorCorrectionCurves : UnityEngine.MonoBehaviour
	{
		public float saturation = 1f;
	}
}
