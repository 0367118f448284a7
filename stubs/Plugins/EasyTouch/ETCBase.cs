// Stand-in for EasyTouch Controls: the base of the on-screen controls (its anchor offset and whether it reacts).
using UnityEngine;

public abstract class ETCBase : MonoBehaviour
{
	public Vector2 anchorOffet;
	public bool activated = true;
}
