// Stands in for NGUI's UIDrawCall: the mesh a panel renders. Nothing is rendered here, so no draw call exists.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}

	public Material dynamicMaterial;

	/// <summary>Releases the draw calls kept for reuse; none are kept.</summary>
	public static void ReleaseInactive() { }
}
